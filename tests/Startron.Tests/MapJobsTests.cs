/*
 * Tests that drive the cosmos and system maps through their processing and rendering calls and
 * read the result from GameState and the drawn screen. They cover generating a cosmos from the
 * menu and playing it, flying, flagging and entering systems, grabbing caches, wormhole jumps, and
 * zooming in to the bridge. All state is the static GameState, so each test rebuilds it through
 * SetUp or its own setup before its first frame. A frame is always processing, then clearing the
 * screen buffer, then drawing, and it sleeps first so the map's timed movement step is due. The
 * menu test writes a cosmos file under the temp path and deletes it before and after.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using static Startron.Tests.ScreenText;

namespace Startron.Tests
{
    /// <summary> Issue 13 jobs 3 and 4: a cosmos generated and played from the menu, the cosmos map and the system map </summary>
    public class MapJobsTests
    {
        /// <summary>
        /// One beeper is passed to every Process call in these tests.
        /// </summary>
        private static readonly Beeper beeper = new Beeper();

        /// <summary> A fresh player on a 120 by 60 screen, with the given systems </summary>
        private static void SetUp(params System[] systems)
        {
            // GameState is static and shared by every test, so settings and the player are reset
            // here; otherwise values from an earlier test would carry into this one.
            InitialisationUtil.ResetSettings();
            GameUtil.ResetPlayer();
            GameState.screenWidth = 120;
            GameState.screenHeight = 60;
            GameState.midScreenX = 60;
            GameState.midScreenY = 30;
            GameState.wipeColour = 0;
            // The screen is made only after the four size fields above are set.
            GeneralDrawUtil.CreateScreen();
            GameState.systems = systems;
            // The count is kept equal to the array handed in, so a test with two systems has a
            // count of 2.
            GameState.systemCount = systems.Length;
            GameState.inSystem = 0;
            GameState.keyLock = false;
            GameState.transitionCinematics = false;
            GameState.transitionStage = 0;
            // -1 is the no-jump-pending value that the wormhole test checks before and after a
            // jump.
            GameState.wormHoleTargetSystem = -1;
            GameState.centreScale = 1f;
            // Holds the clock off, so no damage is taken in the frames tested
            GameState.cosmosTick = 1000;
        }

        /// <summary> One cosmos map frame, after waiting for the next 100 ms movement step </summary>
        private static void CosmosFrame(Input input)
        {
            // 115 ms rather than exactly 100, so the step is due even if the sleep wakes slightly
            // early or the clock is coarse.
            Thread.Sleep(115);
            CosmosProcessing.Process(input, beeper);
            GeneralDrawUtil.ClearScreenBuffer();
            CosmosRendering.Draw();
        }

        /// <summary> One system map frame, after waiting for the next 30 ms movement step </summary>
        private static void SystemFrame(Input input)
        {
            // 45 ms for the same reason against the 30 ms step.
            Thread.Sleep(45);
            SystemProcessing.Process(input, beeper);
            GeneralDrawUtil.ClearScreenBuffer();
            SystemRendering.Draw();
        }

        /// <summary>
        /// Runs the whole menu path, with G to generate and P to play, through Game.Process rather
        /// than a single map's handler.
        /// </summary>
        [Fact]
        public void GenerateThenPlayFromTheMenuOpensTheHomeSystem()
        {
            InitialisationUtil.ResetSettings();
            Game game = new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            GameState.cosmosName = Path.Combine(Path.GetTempPath(), "startron-mapjobstests");
            // The ".cms" file is removed first, so generation starts from no saved cosmos.
            File.Delete(GameState.cosmosName + ".cms");
            GameState.mode = 3;
            GameState.menuMode = 0;
            GameState.keyLock = false;
            GameState.devMode = false;

            // An idle poll first replaces a task already used by another test; the save wait it
            // may start is ended
            Thread.Sleep(110);
            game.Process(new Input(), beeper);
            GameState.savingTick = 0;
            game.Process(new Input { gKey = true }, beeper);
            // The task is taken after the first G, so the wait below follows the task that press
            // started.
            Task generation = WriteUtil.generationThread;
            // A second press while it generates is ignored
            game.Process(new Input { gKey = true }, beeper);
            // Generation gets up to 30 seconds before the test fails.
            Assert.True(SpinWait.SpinUntil(() => generation.IsCompleted, 30000));
            // The menu finds the new cosmos on its next 100 ms poll
            for (int i = 0; i < 20 && !GameState.cosmosExists; i++)
            {
                Thread.Sleep(110);
                game.Process(new Input(), beeper);
            }
            Assert.True(GameState.cosmosExists);
            Assert.NotNull(GameState.cosmosReadout);

            game.Process(new Input { pKey = true }, beeper);
            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
            // The file is deleted before the asserts, so a failing assert does not leave it in the
            // temp folder.
            File.Delete(GameState.cosmosName + ".cms");

            Assert.Equal(4, GameState.mode);
            Assert.Equal(Constant.LOCATION_SYSTEM, GameState.location);
            Assert.StartsWith(GameState.systems[0].name + " " + GameState.text.GetText("system"), Row(0));
            // A generated cosmos has 100 systems, and play starts in system 0, at its cosmos
            // coordinates.
            Assert.Equal(100, GameState.systemCount);
            Assert.Equal(0, GameState.inSystem);
            Assert.Equal(GameState.systems[0].x, GameState.cosmosPosX);
            Assert.Equal(GameState.systems[0].y, GameState.cosmosPosY);
            // Not replaced by the tamper text
            Assert.Equal(GameState.text.GetText("eventSpace"), GameState.headline);
            Assert.Equal(128, GameState.systems[0].entities[0].map.GetLength(1));
            // 1 to 99 excludes the home system 0 and stays within the 100 systems.
            Assert.InRange(GameState.lintorianSystem, 1, 99);
            Assert.InRange(GameState.beeboopSystem, 1, 99);
        }

        [Fact]
        public void CosmosMapFliesNorthThenFlagsAndEntersTheSystem()
        {
            // North has a smaller y (-3 against 0), matching the rule GeneratorTests checks for n
            // links; the n and s links are set on both systems.
            System home = new System("Homa", 12, 0, 0, 1);
            System north = new System("Nordo", 12, 0, -3, 1);
            home.entities[0] = north.entities[0] = new Entity("Rock", 1, 0, 20, 90);
            home.n = 1;
            north.s = 0;
            SetUp(home, north);
            GameState.location = Constant.LOCATION_COSMOS;
            GameState.systemAvailable = true;

            // The target system changes at once and costs petroop, after which the loop waits up
            // to ten frames, about 1.15 s, for the flight to arrive.
            CosmosFrame(new Input { upKey = true });
            Assert.Equal(1, GameState.inSystem);
            Assert.Equal(4, GameState.petroop);
            for (int i = 0; i < 10 && !GameState.systemAvailable; i++)
            {
                CosmosFrame(new Input());
            }
            Assert.Equal(-3, GameState.cosmosPosY);
            // The ship's arrow is drawn at the screen centre, (midScreenX, midScreenY) = (60, 30).
            Assert.Equal('↑', GeneralDrawUtil.screen[60, 30].Character);

            // With no petroop the ship stays put
            GameState.petroop = 0;
            // Down would lead back to system 0, but with petroop at 0 only the warning changes.
            CosmosFrame(new Input { downKey = true });
            Assert.Equal(1, GameState.inSystem);
            Assert.Equal(GameState.text.GetText("petroopEmpty"), GameState.warning);

            CosmosFrame(new Input { fKey = true });
            Assert.Equal(1, north.flag);
            // The flag mark sits one row above the ship, at (60, 29).
            Assert.Equal('♦', GeneralDrawUtil.screen[60, 29].Character);

            CosmosFrame(new Input { iKey = true });
            Assert.Equal(Constant.LOCATION_SYSTEM, GameState.location);
            Assert.True(north.visited);
            GeneralDrawUtil.ClearScreenBuffer();
            SystemRendering.Draw();
            // The flag carries into the system map's title as a ♦ before the name.
            Assert.StartsWith("♦Nordo " + GameState.text.GetText("system"), Row(0));
        }

        [Fact]
        public void SystemMapFliesToACacheAndGrabsItOnlyWithTheGrabber()
        {
            System system = new System("Testa", 12, 0, 0, 2);
            // The near cache is 16 out at angle 90 and the far one 100 out at 270, so only the
            // first can be reached within the loop below.
            Entity cache = new Entity("Kassa", Constant.ENTITY_TREASURE_CACHE, 0, 16, 90);
            system.entities[0] = cache;
            system.entities[1] = new Entity("Kiste", Constant.ENTITY_TREASURE_CACHE, 0, 100, 270);
            SetUp(system);
            GameState.location = Constant.LOCATION_SYSTEM;
            GameState.targetEntity = 0;

            SystemFrame(new Input { gKey = true });
            Assert.Equal(0, GameState.inEntity);
            // The loop stops once the ship is within 2 of the cache's x, or after 40 frames of
            // about 45 ms each.
            for (int i = 0; i < 40 && GameState.systemPosX < cache.x - 2; i++)
            {
                SystemFrame(new Input());
            }
            Assert.True(GameState.bodyAvailable);
            Assert.Contains(GameState.text.GetText("zoomIn"), Row(GameState.screenHeight - 5));

            SystemFrame(new Input { gKey = true });
            // Without the grabber, G beside the cache leaves the same object in its slot.
            Assert.Same(cache, system.entities[0]);

            // With the grabber, a cache far away is only flown to
            AttributeUtil.Add(GameState.addons, Constant.ADDON_GRABBER);
            GameState.targetEntity = 1;
            // With the grabber, the far cache is still only flown to, so its slot stays filled.
            SystemFrame(new Input { gKey = true });
            Assert.NotNull(system.entities[1]);

            GameState.targetEntity = 0;
            SystemFrame(new Input { gKey = true });
            SystemFrame(new Input { gKey = true });
            // Once grabbed, the cache's slot is emptied to null and a message is set.
            Assert.Null(system.entities[0]);
            Assert.NotNull(GameState.message);
        }

        [Fact]
        public void WormholeJumpsToTheNextWormholeOrFailsWithoutOne()
        {
            // Only the first system has type 3, so the first H finds no other such system and
            // fails.
            System first = new System("Wurma", 3, 0, 0, 5);
            System other = new System("Plain", 12, 5, 0, 0);
            System last = new System("Wurmo", 12, 9, 0, 0);
            SetUp(first, other, last);
            GameState.location = Constant.LOCATION_SYSTEM;
            GameState.systemPosX = 12;
            AttributeUtil.Add(GameState.addons, Constant.ADDON_GRAVITON_DRIVE);

            SystemFrame(new Input { hKey = true });
            Assert.Equal(-1, GameState.wormHoleTargetSystem);
            Assert.Equal(GameState.text.GetText("wormHoledFail"), GameState.message);

            // Making the last system type 3 gives the jump a target at index 2, and the type-12
            // system at index 1 is passed over.
            last.type = 3;
            // Both indices point at the last of the first system's 5 entities, and the jump resets
            // both to -1.
            GameState.targetEntity = GameState.inEntity = 4;
            SystemFrame(new Input { hKey = true });
            Assert.Equal(2, GameState.wormHoleTargetSystem);
            // Up to 40 frames, about 1.8 s, for the jump to finish.
            for (int i = 0; i < 40 && GameState.inSystem == 0; i++)
            {
                SystemFrame(new Input());
            }
            Assert.Equal(2, GameState.inSystem);
            Assert.Equal(-1, GameState.targetEntity);
            Assert.Equal(-1, GameState.inEntity);
            Assert.Equal(0, GameState.systemPosX);
            Assert.Equal(-1, GameState.wormHoleTargetSystem);
            Assert.Equal(GameState.text.GetText("wormHoled1") + "Wurmo" + GameState.text.GetText("wormHoled2"), GameState.message);
        }

        [Fact]
        public void ZoomingInOnAPirateOrAWormMeetsItOnTheBridge()
        {
            System system = new System("Testa", 12, 0, 0, 2);
            Entity pirate = new Entity("ISV Raider", Constant.ENTITY_PIRATE, 0, 0, 0);
            pirate.x = 5;
            system.entities[0] = pirate;
            system.entities[1] = new Entity("Wiggles", Constant.ENTITY_WORM, 0, 10, 90);
            SetUp(system);
            GameState.location = Constant.LOCATION_SYSTEM;
            GameState.inEntity = GameState.targetEntity = 0;
            GameState.bodyAvailable = true;

            SystemProcessing.Process(new Input { iKey = true }, beeper);
            Assert.Equal(Constant.BRIDGE, GameState.perspective);
            Transmission hail = GameState.GetLastTransmission();
            Assert.Equal(GameState.text.GetText("pirate1") + "ISV Raider" + GameState.text.GetText("pirate2"), hail.text);
            // The hail is tied to entity 0, the pirate, and the bridge shows its name on row 3.
            Assert.Equal(0, hail.entityIndex);
            GeneralDrawUtil.ClearScreenBuffer();
            BridgeRendering.Draw();
            Assert.Contains("ISV Raider", Row(3));

            // The worm sends static, once, because the last transmission came from another body
            GameState.perspective = Constant.OVERVIEW;
            GameState.inEntity = GameState.targetEntity = 1;
            GameState.bodyAvailable = true;
            // The worm's static is sent because the newest transmission came from entity 0, not
            // entity 1.
            SystemProcessing.Process(new Input { iKey = true }, beeper);
            Assert.Equal(Constant.BRIDGE, GameState.perspective);
            Assert.Equal(GameState.text.GetText("static"), GameState.GetLastTransmission().text);
            Assert.Equal(1, GameState.GetLastTransmission().entityIndex);
            GameState.perspective = Constant.OVERVIEW;
            GameState.bodyAvailable = true;
            // A second zoom on the same worm adds nothing, so the count stays at the pirate's hail
            // plus one static.
            SystemProcessing.Process(new Input { iKey = true }, beeper);
            Assert.Equal(2, GameState.transmissions.Count);
        }
    }
}
