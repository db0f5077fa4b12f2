using Microsoft.Xna.Framework.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace UILibrary
{
    /// <summary>
    /// Keeps each gamertag's best score as a ranked list and saves it to and loads it from the
    /// global settings storage device as XML. Data, Changed and Reversed are public fields so that
    /// XmlSerializer writes and reads them, while the static ReverseSort field is never written.
    /// </summary>
    [Serializable()]
    public class WorldStatsClass
    {
        public List<WorldStatData> Data = new List<WorldStatData>();
        public bool Changed = false;
        public bool Reversed = false;
        /// <summary>
        /// Sort sets this only while it sorts a reversed table, so WorldStatData's comparer reads it
        /// and sorts lower scores first. Because it is static, it is shared by
        /// every table.
        /// </summary>
        public static bool ReverseSort = false;

        public WorldStatsClass() { }

        // This updates an entry in the stats list.
        public void Update(string GamerTag, float Score)
        {
            int Index;

            // The name "Player" is never stored, so Update does nothing for it.
            if (GamerTag == "Player")
                return;

            Index = GetGamertagsIndex(ref GamerTag);

            // A tag that is not yet listed is added with any score, even zero or a negative one,
            // and the list is then sorted again.
            if (Index < 0)
            {
                Data.Add(new WorldStatData(GamerTag, Score));
                Sort();
                Changed = true;
                return;
            }

            // A stored score is only replaced by a better one: higher when Reversed is false,
            // lower when it is true. An equal score leaves the entry and Changed as they were.
            if (Data[Index].Score < Score && false == Reversed)
            {
                Data[Index].GamerTag = GamerTag;
                Data[Index].Score = Score;
                Sort();
                Changed = true;
            }
            else if (Data[Index].Score > Score && true == Reversed)
            {
                Data[Index].GamerTag = GamerTag;
                Data[Index].Score = Score;
                Sort();
                Changed = true;
            }

            return;
        }

        // This returns the Index
        private int GetGamertagsIndex(ref string GamerTag)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].GamerTag == GamerTag)
                    return i;
            }

            return -1;
        }

        // This returns the index of the player that is here
        public int GetGamertagsIndex(string GamerTag)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].GamerTag == GamerTag)
                    return i;
            }

            return -1;
        }

        // This returns the rank of the player here
        public long GetGamertagsRank(string GamerTag)
        {
            // Both a missing tag and an empty list return -1, so callers can't tell them apart.
            // Listed ranks start at 1.
            if (Data.Count == 0)
                return -1;

            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].GamerTag == GamerTag)
                    return Data[i].Rank;
            }

            return -1;
        }

        // This returns the score of the player here
        public float GetGamertagsScore(string GamerTag)
        {
            // -1 is returned when the tag is missing, but a stored score of -1 returns the same
            // value.
            if (Data.Count == 0)
                return -1;

            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].GamerTag == GamerTag)
                    return Data[i].Score;
            }

            return -1;
        }

        // This function sorts the stats list in order of
        // who has the highest score.
        public void Sort()
        {
            int Index;
            long Rank = 1;

            // Data[0] below must exist, so an empty list returns here.
            if (Data.Count == 0)
                return;

            // Forward Sort
            if (false == Reversed)
            {
                Data.Sort();
                // This is dense ranking, where equal scores share a rank and the next lower score
                // gets the next number. For example, the scores 90, 90, 80 get the ranks 1, 1, 2.
                Data[0].Rank = 1;

                for (Index = 1; Index < Data.Count; Index++)
                {
                    if (Data[Index].Score < Data[Index - 1].Score)
                        Rank++;

                    Data[Index].Rank = Rank;
                }

                return;
            }

            // Reverse Sort
            ReverseSort = true;
            Data.Sort();
            Data[0].Rank = 1;

            for (Index = 1; Index < Data.Count; Index++)
            {
                // This mirrors the forward loop for ascending order. For example, the scores 10,
                // 10, 12 get the ranks 1, 1, 2.
                if (Data[Index].Score > Data[Index - 1].Score)
                    Rank++;

                Data[Index].Rank = Rank;
            }

            ReverseSort = false;

            return;
        }

        // This is the global function to save the stats.
        public void Save(int Which)
        {
            // Which picks the file, so several tables can be saved side by side as Rankings0,
            // Rankings1 and so on.
            string FileName = "Rankings" + Which.ToString();

            // Disable Save.
            this.Changed = false;

            StorageDevice device = UISystem.GlobalSettingsDevice;

            if (null == device)
                return;

            if (!device.IsConnected)
                return;

            StorageContainer container = null;

            try
            {
                // Open a storage container.
                container = device.OpenContainer("RC Airplane Challenge");
            }
            catch
            {
                // This happens when it's not safe to show the guide.
                return;
            }

            // Failures to create, serialize or close the file are swallowed. The container is
            // still disposed below so that it is released.
            try
            {
            string filename = Path.Combine(container.Path, FileName);

            // Open a Streamer for saving.
            using Stream Streamer = File.Create(filename);

            // Create a serializer
            XmlSerializer Serial = new XmlSerializer(typeof(WorldStatsClass));

            // Serialize the object.
            Serial.Serialize(Streamer, this);

            // Close the Streamer.
            Streamer.Close();
            }
            catch { }

            // Dispose the container, to commit changes
            try { container.Dispose(); }
            catch { }

            return;
        }

        // This function is used to see if save game files exist on the
        // system.  Returns false if no files of any kind were found.
        public static bool SaveFileExists(int Which)
        {
            // This must build the same file name that Save and Load use.
            string FileName = "Rankings" + Which.ToString();

            StorageDevice device = UISystem.GlobalSettingsDevice;

            // Each failure path leaves its reason in UISystem.ErrorMessage and returns false, and
            // nothing is thrown.
            try
            {
                if (null == device)
                {
                    UISystem.ErrorMessage = "Load Global Data: Storage is null.";
                    return false;
                }

                if (!device.IsConnected)
                {
                    UISystem.ErrorMessage = "Load Global Data: Storage not connected.";
                    return false;
                }

                // Open a storage container.
                StorageContainer container = device.OpenContainer("RC Airplane Challenge");

                // Access the file, using Path.Combine, to
                // combine the path to the save directory with the filename.
                string fileName = Path.Combine(container.Path, FileName);

                bool fileExists = File.Exists(fileName);

                if (!fileExists)
                {
                    UISystem.ErrorMessage = "Load Global Data: Could not find " + fileName;
                }

                // Dispose the container, to commit changes.
                container.Dispose();

                return fileExists;
            }
            catch (Exception E)
            {
                UISystem.ErrorMessage = "Exception in loading global data:" + E.ToString();
                return false;
            }
        }

        // This is the global save function to load the stats.
        public static WorldStatsClass Load(int Which)
        {
            // Every failure returns a new empty table instead of throwing, so the caller always
            // gets an object back.
            string FileName = "Rankings" + Which.ToString();

            StorageDevice device = UISystem.GlobalSettingsDevice;
            WorldStatsClass WorldStats;
            StorageContainer container;

            // Check that we have a device.
            if (null == device)
            {
                return new WorldStatsClass();
            }

            // Check if connected.
            if (!device.IsConnected)
            {
                return new WorldStatsClass();
            }

            // Check for file.
            if (!SaveFileExists(Which))
            {
                return new WorldStatsClass();
            }
            try
            {
                // Open a storage container.
                container = device.OpenContainer("RC Airplane Challenge");

                // An unreadable or corrupt file gives an empty table, and the container is
                // disposed on that path too.
                try
                {
                    // Access the file, using Path.Combine, to
                    // combine the path to the save directory with the filename.
                    string fileName = Path.Combine(container.Path, FileName);

                    // Open the file for reading.
                    using Stream Streamer = File.OpenRead(fileName);

                    // Create a serializer
                    XmlSerializer Serial = new XmlSerializer(typeof(WorldStatsClass));

                    // Deserialize the data.
                    WorldStats = (WorldStatsClass)Serial.Deserialize(Streamer);

                    // Close the stream.
                    Streamer.Close();

                    // Dispose the container, to commit changes.
                    container.Dispose();
                }
                catch
                {
                    // If there was a problem accessing the file (i.e. it
                    // is corrupt), just return
                    // a new one with default information.
                    container.Dispose();
                    return new WorldStatsClass();
                }

                // No need to save.
                WorldStats.Changed = false;
                // Ranks are rebuilt after loading, using whatever Reversed value was read from the
                // file.
                WorldStats.Sort();
            }
            catch
            {
                // If there was a problem accessing just return a new one.
                return new WorldStatsClass();
            }

            return WorldStats;
        }
    }

    /// <summary>
    /// A message box that fades in over a quarter second, stays for TimePeriod seconds and then
    /// fades out over a quarter second. Finished is set once it is fully faded out, and after that
    /// Update and Draw do nothing.
    /// </summary>
    public class UITimedMessageBox : UIWindow
    {
        UIGridFrameWindow Background = null;
        UITextLabel TitleWindow = null;
        UITextBox MessageWindow = null;
        float Timer = 0;
        internal bool Finished = false;

        // This initializes the message box but does not display it.
        public UITimedMessageBox(string Title, string Message, float TimePeriod, TimedMessagePosition Position)
        {
            Create(Title, Message, Position);
            Timer = TimePeriod;
            FadingIn = true;
            FadingOut = false;
            FadeTimer = 0;
            // The box starts fully transparent so that the first Update calls can fade it in.
            Background.SetWindowAlpha(0);
        }

        // This creates a message box.
        private void Create(string Title, string Message, TimedMessagePosition Position)
        {
            Background = new UIGridFrameWindow();
            int X = 0;
            int Y = 0;
            int XS = 1280;
            int YS = 400;

            // Create the main frame window.
            X = (1280 - XS) / 2;
            // This first frame is placed for a 1280×720 screen. It is created again once the text
            // height is known.
            Y = (720 - YS) / 2;
            Background.CreateNoTitle(X, Y, XS, YS, "MessageBoxes\\Grid");

            TitleWindow = new UITextLabel();
            TitleWindow.SetUp(640, 15, Title, Fonts.MessageBox, Microsoft.Xna.Framework.Graphics.Color.LightYellow);
            TitleWindow.Centered = UITextLabel.Center.LeftRight;
            Background.AddChild(TitleWindow);

            MessageWindow = new UITextBox();
            if (Title == "")
            {
                MessageWindow.Setup(128, 15, 0, 0, 1024, Message,
                    Fonts.MessageBox, Microsoft.Xna.Framework.Graphics.Color.White,
                    5, "");
            }
            else
            {
                MessageWindow.Setup(128, 80, 0, 0, 1024, Message,
                    Fonts.MessageBox, Microsoft.Xna.Framework.Graphics.Color.White,
                    5, "");
            }

            // A message of one line is centered across the box. Longer messages keep their left
            // margin.
            if (MessageWindow.GetNumberOfTextLines() < 2)
            { MessageWindow.CenterLinesAcross = true; }

            Background.AddChild(MessageWindow);

            // For example, with a 30-pixel font and 3 lines the height is 85 + 90 + 20 = 195.
            // Without a title, 65 is taken off, giving 130, which matches the text moving up from
            // 80 to 15.
            int Height = 85 + UISystem.GetFontHeight(Fonts.MessageBox) * MessageWindow.GetNumberOfTextLines() + 20;

            if (Title == "")
            {
                TitleWindow.SetVisible(false);
                Height -= 65;
            }

            // An unknown position keeps the centered 400-pixel frame built above.
            if (Position == TimedMessagePosition.Middle)
            {
                X = 0;
                Y = (720 - Height) / 2;
                Background.CreateNoTitle(X, Y, XS, Height, "MessageBoxes\\Grid");
            }
            else if (Position == TimedMessagePosition.Top)
            {
                Background.CreateNoTitle(0, 72, XS, Height, "MessageBoxes\\Grid");
            }
            else if (Position == TimedMessagePosition.Bottom)
            {
                X = 0;
                Y = 650 - Height;
                Background.CreateNoTitle(X, Y, XS, Height, "MessageBoxes\\Grid");
            }
        }

        public void ChangeMessage(string Title, string Message, float TimePeriod, TimedMessagePosition Position)
        {
            // This rebuilds Background, which gets full alpha again unless the branches below set
            // it back to 0.
            Create(Title, Message, Position);
            Timer = TimePeriod;

            // If it's fading out, just fade in.
            if (FadingOut)
            {
                // Setting FadeTimer to 1 here makes the box show fully at once instead of fading
                // in.
                FadingOut = false;
                FadeTimer = 1;
            }
            else if (Finished)
            {
                FadingIn = true;
                FadingOut = false;
                FadeTimer = 0;
                Background.SetWindowAlpha(FadeTimer);
            }

            Finished = false;
        }

        public void SetMessageHandler(UIMessageHandler Handler)
        {
            Callback = Handler;
        }

        public override bool Update(float TimePassed)
        {
            if (Finished)
                return false;

            // If fading in.
            if (FadingIn)
            {
                // Multiplying by 4 makes a full fade take 0.25 seconds of TimePassed.
                FadeTimer += TimePassed * UISystem.FADE_SPEED;

                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }
                Background.SetWindowAlpha(FadeTimer);

                return false;
            }

            // If fading out.
            if (FadingOut)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;

                if (FadeTimer <= 0.0f)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;
                    Finished = true;
                }
                Background.SetWindowAlpha(FadeTimer);

                return false;
            }

            // A TimePeriod of 0 or less never counts down, so the box stays open until
            // ChangeMessage or something else ends it.
            if (Timer > 0)
            {
                Timer -= TimePassed;

                if (Timer <= 0)
                {
                    Timer = 0.0f;
                    FadingOut = true;
                }
            }

            base.Update(TimePassed);

            return false;
        }


        public override void Draw(float TimePassed)
        {
            if (true == Finished)
                return;

            // SaveState keeps the device state for whatever is drawn after this batch.
            UISystem.DrawBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.AlphaBlend,
                Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred,
                Microsoft.Xna.Framework.Graphics.SaveStateMode.SaveState);

            Background.Draw(UISystem.DrawBatch);

            UISystem.DrawBatch.End();
        }
    }
}
