/*
 * Drives the station views through whole frames, or direct processing calls, and checks both the
 * static game state and the text left in the screen buffer. SetUpGame rebuilds the shared static
 * state before every test, so no test depends on another's leftovers. Frame runs one input through
 * Process and then redraws, which means Screen always reads what the last frame drew. Screen joins
 * the 120 by 60 buffer into one string that Assert.Contains can search.
 */
using System.Collections.Generic;
using Xunit;

namespace Startron.Tests
{
    public class ViewJobsTests
    {
        /// <summary>
        /// A game on a 120 by 60 screen in a system of a station (0) and a moon (1), in the
        /// overview at the station
        /// </summary>
        private static Game SetUpGame()
        {
            // Settings and the player are reset first because the game keeps its state in statics
            // that would otherwise carry over from the previous test.
            InitialisationUtil.ResetSettings();
            Game game = new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            GameUtil.ResetPlayer();

            System system = new System("Testa", 12, 0, 0, 2);
            system.entities[0] = new Entity("Dockyard", Constant.ENTITY_STATION, 0, 30, 0);
            system.entities[1] = new Entity("Moonie", Constant.ENTITY_MOON, 0, 60, 90);
            // Both bodies get generated maps, so the cargo bay test has moon tiles to write into
            // at column 64, row 48.
            CosmosGenerator.GeneratePlanetMap(system.entities[0], false, false);
            CosmosGenerator.GeneratePlanetMap(system.entities[1], false, false);
            GameState.systems = new[] { system };
            GameState.systemCount = 1;
            GameState.inSystem = 0;
            GameState.inEntity = GameState.targetEntity = 0;
            GameState.mode = 4;
            GameState.location = 2;
            GameState.perspective = 0;
            GameState.room = Constant.OUTSIDE;
            GameState.transitionCinematics = false;
            GameState.transitionStage = 0;
            GameState.captainsLogOpen = false;
            GameState.transmissionsOpen = false;
            GameState.transmissions = new List<Transmission>();
            GameState.message = null;
            GameState.warning = null;
            // Holds the surface clock off
            GameState.cosmosTick = 1000;
            return game;
        }

        /// <summary>
        /// One frame: the keys are processed, then the screen is drawn
        /// </summary>
        private static void Frame(Game game, Input input)
        {
            // The lock is cleared before every frame, not only in set-up, so that each frame in a
            // series, such as the repeated right presses in the database test, starts unlocked.
            GameState.keyLock = false;
            game.Process(input, new Beeper());
            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
        }

        private static string Screen()
        {
            // Each row takes 121 characters: 120 from the screen and a newline. Row 2, for
            // example, starts at index 242 and ends with its newline at 362, so a searched phrase
            // can't match across two rows.
            char[] text = new char[121 * 60];
            for (int y = 0; y < 60; y++)
            {
                for (int x = 0; x < 120; x++)
                {
                    text[y * 121 + x] = GeneralDrawUtil.screen[x, y].Character;
                }
                text[y * 121 + 120] = '\n';
            }
            return new string(text);
        }

        [Fact]
        public void OverviewMenuLeadsToTheCargoBay()
        {
            Game game = SetUpGame();

            Frame(game, new Input());
            Assert.Contains(GameState.text.GetText("cargoBay"), Screen());

            Frame(game, new Input { cKey = true });
            Assert.Equal(Constant.CARGO_BAY, GameState.perspective);
            Assert.Contains(GameState.text.GetText("noCargo"), Screen());
        }

        [Fact]
        public void CargoBayBeamsTheItemDownOnlyOntoTheMap()
        {
            Game game = SetUpGame();
            // Moving into the moon, entity 1, makes the beamed item land on the moon's map; the
            // test calls CargoBayProcessing directly, with no frame in between.
            GameState.inEntity = 1;
            GameState.perspective = Constant.CARGO_BAY;
            Entity moon = GameState.systems[0].entities[1];
            // The resource comes from tile 7, and the first assert checks that it maps back to a
            // tile when it is placed.
            byte resource = TileUtil.GetResourceFromTile(7);
            InventoryUtil.Give(GameState.inventory, resource, 2);

            // Ship at 0,0 over the moon's near side: the site is 32 rows below the ground tile 64,16
            moon.map[64, 48] = 0;
            CargoBayProcessing.Process(new Input { enterKey = true }, new Beeper());
            Assert.Equal(TileUtil.GetTileFromResource(resource), moon.map[64, 48]);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, resource));

            // The far side of the same spot is past the map's edge
            GameState.flipSide = true;
            // With the flip side on, the same beam fails. It sets a warning and leaves the amount
            // at 1.
            CargoBayProcessing.Process(new Input { enterKey = true }, new Beeper());
            Assert.Equal(GameState.text.GetText("noBeamSite"), GameState.warning);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, resource));

            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
            // A draw after the failed beam lists the one remaining item with its count.
            Assert.Contains(GameState.text.GetResourceName(resource) + " (x1)", Screen());
        }

        [Fact]
        public void BarTalkOpensAPatronLineAndLeaves()
        {
            Game game = SetUpGame();
            GameState.perspective = 5;
            // With the camera turned to 290, the b key enters room 1, which uses the bar menu.
            GameState.cam3DAY = 290;

            Frame(game, new Input { bKey = true });
            Assert.Equal(1, GameState.room);
            Assert.Same(Constant.BAR_MENU, GameState.currentMenu);

            Frame(game, new Input { tKey = true });
            List<string> lines = new List<string>();
            // These are the 25 possible patron lines. The next check rejects a text that still
            // holds the key name rather than a looked-up line.
            for (int i = 0; i < 25; i++)
            {
                lines.Add(GameState.text.GetText("patronConversation" + i));
            }
            Assert.Contains(GameState.conversation.text, lines);
            Assert.DoesNotContain("patronConversation", GameState.conversation.text);
            Assert.Contains(GameState.text.GetText("randomPatron"), Screen());

            // l closes the talk but stays in the bar
            Frame(game, new Input { lKey = true });
            Assert.Null(GameState.conversation);
            Assert.Equal(1, GameState.room);
        }

        [Fact]
        public void DatabasePagesTurnAndStopAtTheLast()
        {
            Game game = SetUpGame();
            GameState.perspective = 5;
            GameState.cam3DAY = 10;

            Frame(game, new Input { dKey = true });
            Assert.Equal(0, GameState.room);
            Frame(game, new Input { leftKey = true });
            // Pressing left on the first page keeps the page at 0.
            Assert.Equal(0, GameState.page);

            int pages = GameState.text.database.GetLength(0);
            Assert.True(pages > 1);
            // Two presses more than the page count show that paging stops at the last index. With
            // 5 pages, 7 presses leave page 4, and the screen shows page 5 of 5.
            for (int i = 0; i < pages + 2; i++)
            {
                Frame(game, new Input { rightKey = true });
            }
            Assert.Equal(pages - 1, GameState.page);
            Assert.Contains(GameState.text.GetText("page") + pages + GameState.text.GetText("of") + pages, Screen());
            Assert.Contains(GameState.text.database[pages - 1, 0], Screen());
        }

        [Fact]
        public void ReadyRoomShelfShowsTheCollectibleLookedAt()
        {
            Game game = SetUpGame();
            GameState.perspective = 4;
            GameState.lookingAtCollectible = 0;
            // The test expects index 0 to show no collectible and index 1, reached by pressing
            // right, to show tile 241.
            AttributeUtil.Add(GameState.collectibles, 241);

            Frame(game, new Input { aKey = true });
            Assert.Equal(Constant.READY_ROOM, GameState.perspective);
            Assert.Contains(GameState.text.GetText("noCollectible"), Screen());

            Frame(game, new Input { rightKey = true });
            Assert.Equal(1, GameState.lookingAtCollectible);
            Assert.Contains(GameState.text.GetTileName(241), Screen());
        }
    }
}
