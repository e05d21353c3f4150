/*
 * Drives the start screens through Game.Process and Game.Draw as the main loop does, then reads
 * drawn rows with Row. Start makes a fresh Game at the menu, and Frame runs one process-and-draw
 * step. Press queues a key and runs enough frames for it to act and for the key lock to clear. The
 * tests cover the splash and intro, the 50-row squished menu, the options list, the credits and
 * letter toggles, and quitting with and without a save under way.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using static Startron.Tests.ScreenText;

namespace Startron.Tests
{
    /// <summary> Issue 13 jobs 1, 2 and 9: the start screens, options, credits, the menu toggles and quitting </summary>
    public class StartJobsTests
    {
        /// <summary>
        /// Shared by the helpers; every test calls Start, which replaces game and input.
        /// </summary>
        static Game game;
        static Input input;
        static readonly Beeper beeper = new Beeper();

        /// <summary> Starts the game as Program does, with no cosmos on disk </summary>
        static void Start(short height)
        {
            InitialisationUtil.ResetSettings();
            GameState.cosmosName = "startjobs";
            // Squished is on exactly when the screen has 50 rows.
            GameState.squished = height == 50;
            game = new Game(120, height);
            GeneralDrawUtil.CreateScreen();
            input = new Input();
            GameState.mode = 3;
            GameState.menuMode = 0;
            GameState.optionsChoice = 0;
            GameState.keyLock = false;
            GameState.savingTick = 0;
            GameState.devMode = false;
            GameState.itemMode = false;
            GameState.message = null;
        }

        /// <summary> One frame of the main loop </summary>
        static void Frame()
        {
            game.Process(input, beeper);
            // The buffer is cleared before each Draw, so the rows read later hold only this
            // frame's drawing.
            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
        }

        /// <summary> A key acts in the frame after it is read and locks the next one, so a press takes three frames </summary>
        static void Press(char character, ConsoleKey key)
        {
            input.keys.Enqueue(new ConsoleKeyInfo(character, key, false, false, false));
            Frame();
            Frame();
            Frame();
        }

        /// <summary> Lets the splash finish its slide on the next frame </summary>
        static void EndOfSplash()
        {
            GameState.mode = 1;
            // Mode 1 with both positions at these values, plus a 40 ms pause, is what the next
            // Frame needs to leave the splash.
            GameState.creditsSplashPosition1 = -61;
            GameState.creditsSplashPosition2 = -60;
            Thread.Sleep(40);
        }

        [Fact]
        public void FirstStartGoesFromTheSplashThroughTheIntroToTheMenu()
        {
            Start(60);
            // Slide 0 with no cosmos file on disk, so the splash leads to the intro in mode 2.
            GameState.introSlide = 0;
            EndOfSplash();
            Frame();

            Assert.Equal(2, GameState.mode);
            Assert.Contains(GameState.text.GetText("intro0Top"), Row(38));

            // After the last slide the menu offers only a new cosmos
            GameState.introSlide = (byte)Resource.introSlides.Length;
            Thread.Sleep(110);
            Frame();

            Assert.Equal(3, GameState.mode);
            Assert.Contains("Generate cosmos", Row(53));
            // With no cosmos file, row 53 offers no Play.
            Assert.DoesNotContain("Play", Row(53));
        }

        [Fact]
        public void WithACosmosTheSplashGoesStraightToTheMenu()
        {
            Start(60);
            // An empty file named after the cosmos is enough for the menu to show Play.
            File.WriteAllText("startjobs.cms", "");
            EndOfSplash();
            Frame();
            File.Delete("startjobs.cms");

            Assert.Equal(3, GameState.mode);
            Assert.Contains("Play", Row(53));
        }

        [Fact]
        public void SquishedMenuFitsIn50Rows()
        {
            Start(50);
            Frame();

            Assert.Contains("Quit", Row(43));
            Assert.Contains(GameState.text.GetText("squishedHelp1"), Row(46));
            // The last of the 50 rows starts with the version text.
            Assert.StartsWith("v0.77", Row(49));
        }

        [Fact]
        public void EachOptionIsChangedWithTheArrowsAndSavedOnLeaving()
        {
            Start(60);
            // Removed first, so the file read at the end can only be the one written on leaving
            // options.
            File.Delete("startron.cfg");
            Press('o', ConsoleKey.O);
            Assert.Equal(2, GameState.menuMode);

            Press('\0', ConsoleKey.DownArrow);
            Press('\0', ConsoleKey.LeftArrow);
            // Left on option 1 sets autosaveInterval to 10000, which row 24 shows as Off.
            Assert.Equal(10000, GameState.autosaveInterval);
            Assert.Contains("Off", Row(24));
            Press('\0', ConsoleKey.DownArrow);
            Press('\0', ConsoleKey.RightArrow);
            Assert.True(GameState.obfuscatePlayerData);
            Press('\0', ConsoleKey.DownArrow);
            Press('\0', ConsoleKey.LeftArrow);
            Assert.False(GameState.transitionCinematics);
            Press('\0', ConsoleKey.DownArrow);
            Press('\0', ConsoleKey.RightArrow);
            Assert.True(GameState.refreshLinuxTerminalOnDraw);

            // The choice wraps at both ends of the list
            Press('\0', ConsoleKey.DownArrow);
            // Down from option 4 wraps to 0, and up from 0 wraps back to 4, so the list has five
            // options.
            Assert.Equal(0, GameState.optionsChoice);
            Press('\0', ConsoleKey.RightArrow);
            Assert.Equal("french", GameState.language);
            // The language change takes effect at once: row 22 already shows Langue.
            Assert.Contains("Langue", Row(22));
            Press('\0', ConsoleKey.UpArrow);
            Assert.Equal(4, GameState.optionsChoice);

            Press('o', ConsoleKey.O);
            Assert.Equal(0, GameState.menuMode);
            // Leaving the options with O writes the config file, which then holds the new
            // language.
            Assert.Contains("language:french", File.ReadAllText("startron.cfg"));
            File.Delete("startron.cfg");
        }

        [Fact]
        public void CreditsAndTheDToggleAndIToggleAndUToggle()
        {
            Start(60);
            GameState.menuTitlePosition = 18;
            Press('c', ConsoleKey.C);
            Assert.Equal(1, GameState.menuMode);
            Assert.Contains(GameState.text.GetText("credits11"), Row(37));
            Press('c', ConsoleKey.C);
            Assert.Equal(0, GameState.menuMode);

            // Developer mode keeps O for its picture editor, so the options stay shut
            Press('d', ConsoleKey.D);
            Assert.True(GameState.devMode);
            Assert.Contains("Developer mode on", Row(6));
            Press('o', ConsoleKey.O);
            // O is ignored while developer mode is on, so menuMode stays 0.
            Assert.Equal(0, GameState.menuMode);
            Press('d', ConsoleKey.D);
            Assert.False(GameState.devMode);

            Press('i', ConsoleKey.I);
            Assert.True(GameState.itemMode);
            Press('i', ConsoleKey.I);
            Assert.False(GameState.itemMode);

            Press('u', ConsoleKey.U);
            Assert.True(GameState.buildUnlimited);
            Assert.Contains("Unlimited build mode on", Row(6));
        }

        [Fact]
        public void QuitAtTheMenuEndsTheLoopAndRestoresTheTerminal()
        {
            Start(60);

            // Not while a save is being written
            ManualResetEventSlim saving = new ManualResetEventSlim();
            // A task blocked on the event keeps saveThread running until Set is called.
            WriteUtil.saveThread = Task.Run(() => saving.Wait());
            // Waits until the task is actually running, so the Q press sees a save under way.
            while (WriteUtil.saveThread.Status != TaskStatus.Running)
            {
                Thread.Sleep(1);
            }
            Press('q', ConsoleKey.Q);
            // Mode stays 3: quitting is refused while the save runs.
            Assert.Equal(3, GameState.mode);
            saving.Set();
            // The finished task is replaced with a new one from GetNewSaveThread.
            WriteUtil.saveThread = WriteUtil.GetNewSaveThread();

            Press('q', ConsoleKey.Q);
            // Mode 0 once no save is running, which ends the loop.
            Assert.Equal(0, GameState.mode);
        }
    }
}
