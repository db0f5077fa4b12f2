/*
 * Keeps the game-wide audio settings (two volumes and two on/off switches) and moves them to and
 * from an XML file named "Global Data" inside a storage container opened on an XNA StorageDevice.
 * Save serializes the current instance. Load first asks SaveFileExists, then reopens the container
 * and deserializes a fresh instance. Neither method throws to its caller: problems are reported
 * through UISystem.ErrorMessage, and Load falls back to a new instance holding the field defaults.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace UILibrary
{
       /// <summary>
       /// XmlSerializer maps each public field to an XML element by its name, so renaming a field
       /// means files written earlier no longer fill it.
       /// </summary>
       public class GlobalGameData
     {
          /// <summary>
          /// These initial values are what Load hands back whenever no readable file exists: full
          /// volume (1) with music and sound on.
          /// </summary>
          public float MusicVolume = 1;
          public float SoundEffectVolume = 1;
          public bool MusicOn = true;
          public bool SoundOn = true;

          public void Save(StorageDevice Storage)
          {
               if (Storage==null)
               {
                    UISystem.ErrorMessage = "Storage is null.";
                    return;
               }
               // A disconnected device ends Save without a message, unlike a null device, which
               // sets one.
               if (!Storage.IsConnected)
               {
                    return;
               }
               StorageContainer Container=null;
               // If the container cannot be opened, Save also returns without setting any message.
               try
               {
                    // The container name here and the "Global Data" file name below must match
                    // those in SaveFileExists and Load, or saved settings will not be found.
                    Container = Storage.OpenContainer("Avatar Pumpkin Smash");
               }
               catch
               {
                    return;
               }
               try
               {
                    string path = Path.Combine(Container.Path, "Global Data");

                    // File.Create truncates any earlier file. If serialization throws partway, the
                    // file can be left incomplete; the stream is still closed and the catch below
                    // leaves the error in UISystem.ErrorMessage.
                    using Stream s = File.Create(path);
                    XmlSerializer Serializer = new XmlSerializer(typeof(GlobalGameData));
                    Serializer.Serialize(s, this);
                    s.Close();
               }
               catch (System.Exception Exc)
               {
                    UISystem.ErrorMessage = "Exception in saving global data:" + Exc.ToString();
               }
               // The container is disposed after the write attempt whether or not it succeeded,
               // and any failure while disposing is ignored.
               try
               {
                    Container.Dispose();
               }
               catch
               {
               }
          }


        //Checks to make sure a saved game file is found in the passed storage device.
        //Returns true if found and false if not found.
        public static bool SaveFileExists(StorageDevice Storage)
        {
            try
            {

                if (Storage == null)
                {
                    UISystem.ErrorMessage = "Load Global Data: Storage is null.";
                    return false;
                }
                if (!Storage.IsConnected)
                {
                    UISystem.ErrorMessage = "Load Global Data: Storage not connected.";
                    return false;
                }
                // The container is opened only to build the path and test for the file, and it is
                // disposed before the result is returned.
                StorageContainer Container = Storage.OpenContainer("Avatar Pumpkin Smash");
                string path = Path.Combine(Container.Path, "Global Data");
                bool FileFound = File.Exists(path);
                if (!FileFound)
                {
                    // A missing file still sets ErrorMessage, so that message can remain even when
                    // Load then returns defaults without reporting anything else.
                    UISystem.ErrorMessage = "Load Global Data: Could not find " + path;
                }
                Container.Dispose();
                return FileFound;
            }
            catch (System.Exception Exc)
            {
                UISystem.ErrorMessage = "Exception in loading global data:" + Exc.ToString();
                return false;
            }
        }

        public static GlobalGameData Load(StorageDevice Storage)
        {
            // Each early exit and the catch below return a new instance with default settings
            // instead of null.
            if (Storage == null) return new GlobalGameData();
            if (!Storage.IsConnected) return new GlobalGameData();

            if (!SaveFileExists(Storage))
            {
                return new GlobalGameData();
            }

            try
            {
                using StorageContainer Container = Storage.OpenContainer("Avatar Pumpkin Smash");
                string path = Path.Combine(Container.Path, "Global Data");

                using Stream s = File.OpenRead(path);
                XmlSerializer Serializer = new XmlSerializer(typeof(GlobalGameData));
                GlobalGameData Data = (GlobalGameData)Serializer.Deserialize(s);
                s.Close();
                Container.Dispose();

                return Data;
            }
            catch (System.Exception)
            {
                // The exception detail is dropped here, while Save and SaveFileExists append it to
                // their messages.
                UISystem.ErrorMessage = "Exception in loading global data.";
                return new GlobalGameData();
            }
        }
     }
}
