/*
 * Sets every option, writes startron.cfg in the working folder, resets to defaults and reads the
 * file back, checking each option came through. FirstRun deletes the file first so the test starts
 * from the defaults.
 */
using System.IO;
using Xunit;

namespace Startron.Tests
{
    /// <summary> startron.cfg written and read back </summary>
    public class SettingsTests
    {
        /// <summary> Starts from the defaults with no config file, as a first run does </summary>
        static void FirstRun()
        {
            // File.Delete raises no error when the file is absent.
            File.Delete("startron.cfg");
            InitialisationUtil.ResetSettings();
            ReadUtil.LoadConfig();
        }

        [Fact]
        public void EveryOptionIsSavedAndReadBack()
        {
            FirstRun();
            // The language is switched as well as its selector, so that the texts reloaded later
            // can be checked.
            InitialisationUtil.SwitchLanguage("french");
            GameState.languageSelector = 1;
            GameState.playMusic = false;
            GameState.squished = true;
            GameState.cosmosName = "andromeda";
            GameState.buildUnlimited = true;
            GameState.refreshLinuxTerminalOnDraw = true;
            GameState.autosaveInterval = 10000;
            GameState.windowX = 12;
            GameState.windowY = 34;
            GameState.obfuscatePlayerData = true;
            GameState.transitionCinematics = false;
            GameState.beeperOn = false;

            WriteUtil.SaveConfig();
            // Resetting between the save and the load means each value checked can only come from
            // the file.
            InitialisationUtil.ResetSettings();
            ReadUtil.LoadConfig();
            // Deleted before the assertions, so a failed check still leaves no config behind for
            // other tests.
            File.Delete("startron.cfg");

            Assert.Equal("french", GameState.language);
            Assert.Equal(1, GameState.languageSelector);
            // The French texts are loaded along with the setting, so the quit label reads Quitter.
            Assert.Equal("Quitter", GameState.text.GetText("quit"));
            Assert.False(GameState.playMusic);
            Assert.True(GameState.squished);
            Assert.Equal("andromeda", GameState.cosmosName);
            Assert.True(GameState.buildUnlimited);
            Assert.True(GameState.refreshLinuxTerminalOnDraw);
            Assert.Equal(10000, GameState.autosaveInterval);
            Assert.Equal(12, GameState.windowX);
            Assert.Equal(34, GameState.windowY);
            Assert.True(GameState.obfuscatePlayerData);
            Assert.False(GameState.transitionCinematics);
            Assert.False(GameState.beeperOn);
        }
    }
}
