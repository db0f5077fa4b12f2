using Microsoft.Xna.Framework.Input;
using Xunit;

namespace UILibrary.Tests
{
    public class TitleScreenTests : UITest
    {
        [Fact]
        public void OpeningTheTitleScreenSendsTheAudioSettingsAndShowsSixButtons()
        {
            UI.OpenTitleScreen(Handler);
            Run(1);

            Assert.Equal(new[] { UIMessages.OptionsScreenMusicOn, UIMessages.OptionsScreenSoundOn, UIMessages.OptionsScreenSoundVolumeChanged, UIMessages.OptionsScreenMusicVolumeChanged }, Messages);
            Assert.Equal(new[] { 0, 0, 10, 10 }, Data1);
            Assert.True(Shows(@"TitleScreen\PlaySelected"));
            Assert.True(Shows(@"TitleScreen\Quit"));
        }
    }
}
