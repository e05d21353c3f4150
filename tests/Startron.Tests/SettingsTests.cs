using System.IO;
using Xunit;

namespace Startron.Tests
{
    /// <summary> startron.cfg written and read back, and the language switch on the options screen </summary>
    public class SettingsTests
    {
        /// <summary> Starts from the defaults with no config file, as a first run does </summary>
        static void FirstRun()
        {
            File.Delete("startron.cfg");
            InitialisationUtil.ResetSettings();
            ReadUtil.LoadConfig();
        }

        [Fact]
        public void NoConfigStartsInEnglishOnTheDefaults()
        {
            FirstRun();

            Assert.Equal("english", GameState.language);
            Assert.Equal(0, GameState.languageSelector);
            Assert.Equal("Quit", GameState.text.GetText("quit"));
            Assert.Equal("cosmos", GameState.cosmosName);
            Assert.Equal(600000, GameState.autosaveInterval);
        }

        [Fact]
        public void EveryOptionIsSavedAndReadBack()
        {
            FirstRun();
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
            InitialisationUtil.ResetSettings();
            ReadUtil.LoadConfig();
            File.Delete("startron.cfg");

            Assert.Equal("french", GameState.language);
            Assert.Equal(1, GameState.languageSelector);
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

        [Fact]
        public void HandEditedLanguageLinesAreTrimmedOrFallBackToEnglish()
        {
            FirstRun();
            File.WriteAllText("startron.cfg", "language: french \n");
            ReadUtil.LoadConfig();

            Assert.Equal("french", GameState.language);
            Assert.Equal(1, GameState.languageSelector);

            File.WriteAllText("startron.cfg", "language:klingon\n");
            ReadUtil.LoadConfig();
            File.Delete("startron.cfg");

            Assert.Equal("english", GameState.language);
            Assert.Equal(0, GameState.languageSelector);
            Assert.Equal("Quit", GameState.text.GetText("quit"));
        }

        [Fact]
        public void ChoosingTheOtherLanguageChangesTheWordsAndIsKept()
        {
            FirstRun();
            // Menu planet clouds are not needed here.
            GameState.cloudLimits = new int[64];
            GameState.keyLock = false;
            GameState.menuMode = 2;
            GameState.optionsChoice = 0;
            Input input = new Input();
            Beeper beeper = new Beeper();

            input.rightKey = true;
            MenuProcessing.Process(input, beeper);
            input.rightKey = false;

            Assert.Equal("french", GameState.language);
            Assert.Equal("Quitter", GameState.text.GetText("quit"));
            Assert.Equal("Langue", GameState.text.GetText(Constant.LINUX_OPTIONS[GameState.optionsChoice]));

            // Leaving the options screen writes the config that the next start reads.
            input.oKey = true;
            MenuProcessing.Process(input, beeper);
            Assert.Equal(0, GameState.menuMode);

            InitialisationUtil.ResetSettings();
            Assert.Equal("english", GameState.language);
            ReadUtil.LoadConfig();
            File.Delete("startron.cfg");

            Assert.Equal("french", GameState.language);
            Assert.Equal("Quitter", GameState.text.GetText("quit"));
        }
    }
}
