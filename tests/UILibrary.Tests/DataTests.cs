/*
 * Saves global settings, player data and ranking tables to a chosen storage device, then points
 * the UI at that device and checks what is read back. The checks cover volumes applied to audio
 * categories, reloaded rankings, and defaults when files are absent or unreadable. They also cover
 * player data that is saved and loaded only outside trial mode, and the per-venue high scores and
 * data slots kept for a player.
 */
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace UILibrary.Tests
{
    /// <summary>
    /// Saved data on the storage devices, the high-score tables and the player's values.
    /// </summary>
    public class DataTests : UITest
    {
        [Fact]
        public void GlobalDataAndRankingsAreReadBackFromTheGlobalDeviceWithTheVolumesApplied()
        {
            StorageDevice Storage = ChooseDevice();
            GlobalGameData Settings = new GlobalGameData();
            Settings.MusicVolume = 0.5f;
            Settings.SoundEffectVolume = 2.0f;
            Settings.Save(Storage);
            // RankingData[3].Save is given only the table number, so the global device is set
            // before it.
            UI.SetGlobalSettingsDevice(Storage);
            UISystem.RankingData[3].Update("Ann", 5000);
            UISystem.RankingData[3].Save(3);

            // Setting the device again reads the settings and rankings back from it, which the
            // asserts below check.
            UI.SetGlobalSettingsDevice(Storage);

            Assert.Equal(0.5f, UISystem.CurrentGlobalGameData.MusicVolume);
            Assert.Equal(0.5f, CategoryVolume("Music"));
            Assert.Equal(2.0f, CategoryVolume("Default"));
            Assert.Equal(1, UISystem.RankingData[3].GetGamertagsRank("Ann"));
            // The ten seeded rows plus Ann's row make 11.
            Assert.Equal(11, UISystem.RankingData[3].Data.Count);
        }

        [Fact]
        public void PlayerDataIsSavedAndReadOnlyOutsideTrialMode()
        {
            UISystem.CurrentPlayerData.Device = ChooseDevice();
            UI.SetPlayersDataInt(1, 9);
            UISystem.SavePlayerData();
            // Trial mode is on at this point, so nothing is written.
            Assert.Null(Saved("Player Data"));

            Guide.IsTrialMode = false;
            UISystem.SavePlayerData();
            Assert.Equal(9, PlayerData.Load(UI.GetPlayersDevice()).DataInts[1]);
            Guide.IsTrialMode = true;
            // Back in trial mode, Load gives a default 0 even though 9 is saved on the device.
            Assert.Equal(0, PlayerData.Load(UI.GetPlayersDevice()).DataInts[1]);
        }

        [Fact]
        public void MissingOrBrokenFilesLoadAsDefaults()
        {
            // Trial mode is turned off so that PlayerData.Load reads the file, as the test above
            // shows.
            Guide.IsTrialMode = false;
            StorageDevice Storage = ChooseDevice();
            Assert.True(GlobalGameData.Load(Storage).MusicOn);
            GlobalGameData Settings = new GlobalGameData();
            Settings.MusicOn = false;
            Settings.Save(Storage);
            PlayerData Player = new PlayerData();
            Player.GameMap = 3;
            Player.Save(Storage);
            UI.SetGlobalSettingsDevice(Storage);
            UISystem.RankingData[1].Update("Ann", 5000);
            UISystem.RankingData[1].Save(1);

            foreach (string Name in new[] { "Global Data", "Player Data", "Rankings1" })
                File.WriteAllText(Saved(Name), "<broken");
            UI.SetGlobalSettingsDevice(Storage);

            Assert.True(UISystem.CurrentGlobalGameData.MusicOn);
            Assert.Equal(0, PlayerData.Load(Storage).GameMap);
            Assert.Equal(10, UISystem.RankingData[1].Data.Count);
            Assert.Equal(-1, UISystem.RankingData[1].GetGamertagsRank("Ann"));
        }

        [Fact]
        public void EachVenuesHighScoreIsKeptInItsOwnTable()
        {
            UI.SetPlayersHighScore("Ann", 300, 3100, 3200, 3300);

            Assert.Equal(300, UI.GetPlayersWarehouseLitHighScore("Ann"));
            Assert.Equal(3100, UI.GetPlayersWarehouseDarkHighScore("Ann"));
            Assert.Equal(3200, UI.GetPlayersOutdoorDaytimeHighScore("Ann"));
            Assert.Equal(3300, UI.GetPlayersOutdoorNighttimeHighScore("Ann"));
            // A lower venue score does not replace a higher one: Ann's dark score stays 3100 after
            // 3000 is posted.
            UI.SetPlayersHighScore("Ann", 0, 3000, 0, 0);
            Assert.Equal(3100, UI.GetPlayersWarehouseDarkHighScore("Ann"));
            // A gamertag with no posted score gives -1.
            Assert.Equal(-1, UI.GetPlayersWarehouseLitHighScore("Bob"));
        }

        [Fact]
        public void PlayerDataIntsAreSetAndIncrementedAndOutOfRangeOnesIgnored()
        {
            UI.SetPlayersDataInt(2, 5);
            UI.IncrementPlayersDataInt(2);
            // Slot 5 and, below it, slot -1 are out of range, so both calls change nothing and
            // slot 5 reads 0. Slot 2 goes from 5 to 6.
            UI.SetPlayersDataInt(5, 9);
            UI.IncrementPlayersDataInt(-1);
            UISystem.CurrentPlayerData.FavoriteAward = 4;

            Assert.Equal(6, UI.GetPlayersDataInt(2));
            Assert.Equal(0, UI.GetPlayersDataInt(5));
            Assert.Equal(4, UI.GetPlayersFavoriteAward());
        }
    }
}
