using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using static Startron.Tests.ScreenText;

namespace Startron.Tests
{
    /// <summary>
    /// Issue 13 jobs 7 and 8: the transmissions panel, the captain's log, the story's first steps,
    /// quitting to the menu and resuming, and autosave
    /// </summary>
    public class LogJobsTests
    {
        private static readonly Beeper beeper = new Beeper();
        private static readonly string cosmosName = Path.Combine(Path.GetTempPath(), "startron-logjobstests");

        /// <summary> Playing on the system map of a one-system cosmos whose first body is a station </summary>
        private static Game SetUp()
        {
            InitialisationUtil.ResetSettings();
            GameUtil.ResetPlayer();
            Game game = new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            GameState.cosmosName = cosmosName;
            GameState.autosaveInterval = 10000;
            GameState.transitionCinematics = false;
            GameState.transitionStage = 0;

            System system = new System("Testa", 12, 0, 0, 2);
            system.entities[0] = new Entity("Port", 7, 0, 50, 0) { width = 32, height = 32, map = new byte[32, 32], tempMap = new byte[32, 32] };
            system.entities[1] = new Entity("Rock", 2, 0, 80, 0);
            GameState.systems = new[] { system };
            GameState.systemCount = 1;
            GameState.inSystem = 0;
            GameState.location = Constant.LOCATION_SYSTEM;
            GameState.perspective = 0;
            GameState.mode = 4;
            GameState.keyLock = false;
            // Holds the clock off, so no damage garbles transmissions in the frames tested
            GameState.cosmosTick = 1000;

            // A save still under way from an earlier test must end first
            if (WriteUtil.saveThread.Status != TaskStatus.Created)
            {
                Task.WhenAny(WriteUtil.saveThread).Wait();
            }
            File.Delete(cosmosName + ".cms");
            return game;
        }

        private static void Draw(Game game)
        {
            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
        }

        [Fact]
        public void TransmissionsPanelOpensPagesRoundAndMarksTheNewestSeen()
        {
            Game game = SetUp();
            GameUtil.SendTransmission(0, "first");
            GameUtil.SendTransmission(0, "second");

            game.Process(new Input { rKey = true }, beeper);
            Assert.True(GameState.transmissionsOpen);
            Assert.True(GameState.transmissions[1].seen);
            Assert.False(GameState.transmissions[0].seen);

            game.Process(new Input { minusKey = true }, beeper);
            Draw(game);
            Assert.Contains("first", Row(14));
            Assert.Contains("1" + GameState.text.GetText("of") + "2", Row(17));

            // Forward from the last wraps to the first
            game.Process(new Input { plusKey = true }, beeper);
            game.Process(new Input { plusKey = true }, beeper);
            Assert.Equal(0, GameState.viewingTransmission);

            game.Process(new Input { rKey = true }, beeper);
            Assert.False(GameState.transmissionsOpen);
        }

        [Fact]
        public void StoryWelcomesAtClockTenOnceThenSpeaksAtTheFirstStation()
        {
            Game game = SetUp();
            GameState.cosmosClock = 10;

            game.Process(new Input(), beeper);
            game.Process(new Input(), beeper);
            Assert.Single(GameState.transmissions);
            Assert.Equal(GameState.text.GetText("story1"), GameState.transmissions[0].text);
            Assert.Equal(1, GameState.transmissions[0].entityIndex);
            Assert.Equal(0, GameState.storyPoint);

            GameState.perspective = 5;
            StoryProcessing.Process();
            Assert.Equal(GameState.text.GetText("story2"), GameState.GetLastTransmission().text);
            Assert.Equal(1, GameState.storyPoint);

            // At the mining step, a mine over no ore gives its hint once
            GameState.storyPoint = 2;
            GameState.inEntity = 0;
            GameState.systems[0].entities[0].map[3, 20] = 105;
            StoryProcessing.Process();
            StoryProcessing.Process();
            Assert.Equal(3, GameState.transmissions.Count);
            Assert.Equal(GameState.text.GetText("story4N"), GameState.GetLastTransmission().text);
        }

        [Fact]
        public void LogTypedAtAStationIsKeptThroughQuitAndResume()
        {
            Game game = SetUp();
            GameState.obfuscatePlayerData = true;
            GameState.location = 2;
            GameState.perspective = 5;
            GameState.room = Constant.OUTSIDE;
            GameState.inEntity = 0;
            // Past the docking message, so no transmission banner covers the station's name
            GameState.storyPoint = 1;

            game.Process(new Input { graveKey = true }, beeper);
            Assert.True(GameState.captainsLogOpen);
            Input typing = new Input();
            foreach (char c in "12:30 quayx")
            {
                typing.keys.Enqueue(new ConsoleKeyInfo(c, (ConsoleKey)char.ToUpper(c), false, false, false));
            }
            typing.keys.Enqueue(new ConsoleKeyInfo('\b', ConsoleKey.Backspace, false, false, false));
            game.Process(typing, beeper);

            // Esc with the log open keeps the line being typed
            game.Process(new Input { escapeKey = true }, beeper);
            Assert.Equal(3, GameState.mode);
            Assert.Equal("12:30 quay", GameState.captainsLog[0]);
            WriteUtil.saveThread.Wait();
            GameState.captainsLog[0] = "";
            GameState.location = Constant.LOCATION_SYSTEM;

            // The menu finds the saved cosmos on one of its 100 ms polls
            GameState.menuMode = 0;
            for (int i = 0; i < 20 && !GameState.cosmosExists; i++)
            {
                Thread.Sleep(110);
                game.Process(new Input(), beeper);
            }
            // On the menu a key is a command again, though the log was left open
            typing.keys.Enqueue(new ConsoleKeyInfo('p', ConsoleKey.P, false, false, false));
            game.Process(typing, beeper);
            game.Process(typing, beeper);
            Assert.Equal(4, GameState.mode);
            Assert.Equal(2, GameState.location);
            Assert.Equal(5, GameState.perspective);
            Assert.Equal(0, GameState.inEntity);
            Assert.Equal("12:30 quay", GameState.captainsLog[0]);

            // The first frame after a fresh start draws the station before its camera is placed
            GameState.cam3DX = GameState.cam3DZ = GameState.cam3DAY = 0;
            Assert.True(Task.Run(() => Draw(game)).Wait(10000));
            Assert.Contains("Port", Row(1));
            File.Delete(cosmosName + ".cms");
        }

        [Fact]
        public void AutosaveRunsAfterItsIntervalOnlyWhenOn()
        {
            Game game = SetUp();
            // Ten minutes since the last autosave
            typeof(Game).GetField("lastAutosaveUpdate", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, ProgramUtil.GetMillis() - 600000);

            // 10000 ms is the option's "off": no save task is started or replaced
            Task before = WriteUtil.saveThread;
            TaskStatus status = before.Status;
            game.Process(new Input(), beeper);
            Assert.Same(before, WriteUtil.saveThread);
            Assert.Equal(status, WriteUtil.saveThread.Status);

            GameState.autosaveInterval = 600000;
            game.Process(new Input(), beeper);
            WriteUtil.saveThread.Wait();
            Assert.True(File.Exists(cosmosName + ".cms"));
            Assert.Equal(4, GameState.mode);
            File.Delete(cosmosName + ".cms");
        }
    }
}
