using System;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


namespace UILibrary
{
    /// <summary>
    /// The public fields are what XmlSerializer writes. Renaming them or changing array sizes
    /// changes the save format, and files written earlier can stop loading.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        // -------- The data saved to the save file ---------
        // Max XML files ~ 4026 (about 4 kb)

        // Awards 13 (0 each)
        public Boolean[] AwardsComplete = new Boolean[13];
        /// <summary>
        /// Indexed the same way as AwardsComplete; the constructor fills both arrays to 13 entries.
        /// </summary>
        public Int32[] AwardProgress = new Int32[13];

        // Game data
        public Int32 GameMap = 0;
        public Int32 GameType = 0;

        // Bonus Stuff
        public Boolean[] ContentUnlocked = new Boolean[13];

        // Options
        public Boolean SwapSticks = false;
        public Boolean SwapY = true;
        public Boolean VibrateOn = true;
        public Boolean WindowsMouseOn = true;
        public float Sensitivity = 1.0f;
        public float Brightness = 1.0f;

        // Version
        public Int32 Version = 1;

        // TIMEDMESSAGES 25 Messages
        public Boolean[] TimedMessageShown = new Boolean[25];

        // Favorite Awards
        public Int32 FavoriteAward = 0;		// Starts with none

        // Menu Control Ints
        public Int32 PlayGameSelection = 0;

        // Data Ints - 20 bytes
        public Int32[] DataInts = new Int32[5];


        // ----------- Data not saved ---------------

        [XmlIgnore]
        public String PlayerName = "Unknown";

        /// <summary>
        /// Fields marked XmlIgnore are left out of the save file and come back with their default
        /// values after Load.
        /// </summary>
        [XmlIgnore]
        public Texture2D GamerIcon = null;			// Stores the icon

        [XmlIgnore]
        public bool SaveCancelled = false;

        [XmlIgnore]
        public StorageDevice Device = null;			// The device the storage is stored on



        // ----------- Constructor -----------

        public PlayerData()
        {
            for (Int32 a = 0; a < 5; a++)
                DataInts[a] = 0;

            // Zero all the awards

            for (Int32 a = 0; a < 13; a++)
            {
                AwardsComplete[a] = false;
                AwardProgress[a] = 0;
                ContentUnlocked[a] = false;
            }

            // Messages
            for (Int32 a = 0; a < 25; a++)
            {
                TimedMessageShown[a] = false;
            }
        }

        // ------------- Save ---------

        public void Save(StorageDevice Storage)			// Saves the player data to a storage device
        {
            // Trial mode is checked before the device, so a trial save reports trial mode even
            // when no device is given.
            if (Guide.IsTrialMode == true)				// Don't save in trial mode!
            {
                UISystem.ErrorMessage = "Save Player Data: In Trial Mode.";
                return;
            }

            // Check the storage device for null or not connected

            if (Storage == null)
            {
                UISystem.ErrorMessage = "Save Player Data: Storage Device is NULL.";
                return;
            }

            if (Storage.IsConnected == false)
            {
                UISystem.ErrorMessage = "Save Player Data: Storage Device is not connected.";
                return;
            }

            // Open the storage container

            StorageContainer container = null;
            try
            {
                // This name and "Player Data" below must match in Save, SaveFileExists and Load,
                // or the saved file will not be found.
                container = Storage.OpenContainer("Avatar Pumpkin Smash");
            }
            catch (Exception e)
            {
                UISystem.ErrorMessage = "Save Player Data: Exception - " + e.ToString();
                return;
            }

            try
            {
                // Get the filename

                String path = System.IO.Path.Combine(container.Path, "Player Data");

                // Save Settings

                using System.IO.Stream stream = System.IO.File.Create(path);

                // Create Serializer and save

                XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
                // Save failures are reported only through UISystem.ErrorMessage. Callers get no
                // return value, and each later error overwrites the one before.
                serializer.Serialize(stream, this);
                stream.Close();
            }
            catch (Exception e)
            {
                UISystem.ErrorMessage = "Save Player Data: Exception - " + e.ToString();
            }

            // Commit the save
            try
            {
                // Disposing the container is what commits the write. It is in a separate try so it
                // still runs after a failed serialize.
                container.Dispose();
            }
            catch (Exception)
            {
                UISystem.ErrorMessage = "Save Player Data: Container failed to dispose.";
            }
        }


        // ------------- Static save file exists ---------

        public static Boolean SaveFileExists(StorageDevice Storage)			// Returns if there is a save file on the device (must have device)
        {
            // In trial mode this always reports no file, so Load also returns defaults in trial
            // mode.
            if (Guide.IsTrialMode == true)
                return false;				// We will act like the save doesn't exist in trial mode

            try
            {
                if (Storage == null)		// No storage device returns false.
                    return false;

                if (Storage.IsConnected == false)	// If storage device is not connected, return file not found.
                    return false;

                // Open the storage container

                StorageContainer container = Storage.OpenContainer("Avatar Pumpkin Smash");

                // Get the filename

                String path = System.IO.Path.Combine(container.Path, "Player Data");

                // Check if the file exists

                bool FileExists = System.IO.File.Exists(path);

                // Dispose of the container

                container.Dispose();

                return FileExists;
            }
            catch
            {
                return false;
            }
        }

        // ------------- Load ---------

        public static PlayerData Load(StorageDevice Storage)		// Returns the player data from the device.
        {
            // If storage device is null, return a default return

            if (Storage == null)
                return new PlayerData();

            // If the storage device is not connected, return a default return

            if (Storage.IsConnected == false)
                return new PlayerData();

            // Need to check whether the save file exists, because the device is trial mode & wiithout a file, opencontainer will crash
            if (SaveFileExists(Storage) == false)
                return new PlayerData();

            // Try to load the data from the storage container

            try
            {
                // Open the storage container

                using StorageContainer container = Storage.OpenContainer("Avatar Pumpkin Smash");

                // Get the filename

                string path = System.IO.Path.Combine(container.Path, "Player Data");

                // Open the save file
                using System.IO.Stream stream = System.IO.File.OpenRead(path);

                // Create serializer and load file

                XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
                // Any read or parse failure, such as a file from a different layout, goes to the
                // catch and returns defaults, so bad saves are replaced without any error message.
                PlayerData LoadedPlayerData = (PlayerData)serializer.Deserialize(stream);
                stream.Close();

                // Dispose of the container

                container.Dispose();

                // Return the new loaded data

                return LoadedPlayerData;
            }
            catch (Exception)
            {
                return new PlayerData();
            }
        }
    }
}
