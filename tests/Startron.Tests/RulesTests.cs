/*
 * Checks the rules of stations, bodies and engineering on a small cosmos built by SetUpPlayer. The
 * tests cover mining and building on a body, buying from a station shop, the door transition from
 * a station out to the cosmos, and repairing drive damage. Each test resets the shared static
 * GameState, sets location and perspective by hand, and calls one processing method with a single
 * key. It then reads inventory, chits, map tiles, the warning or screen rows.
 */
using System.Threading;
using Xunit;

namespace Startron.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// A fresh player in a two-body system, on the second body: a 64 by 64 field of rocks
        /// </summary>
        private static Entity SetUpPlayer()
        {
            InitialisationUtil.ResetSettings();
            GameUtil.ResetPlayer();

            System system = new System("Testa", 12, 0, 0, 2);
            system.entities[0] = new Entity("Home", 3, 0, 50, 0);
            Entity rocks = new Entity("Rocks", 1, 0, 80, 0);
            rocks.width = 64;
            rocks.height = 64;
            rocks.map = new byte[64, 64];
            rocks.tempMap = new byte[64, 64];
            system.entities[1] = rocks;
            GameState.systems = new[] { system };
            GameState.inSystem = 0;
            // The player is on entity 1, the rock field, and targets it as well.
            GameState.inEntity = GameState.targetEntity = 1;
            // Cleared so that the first Process call in each test acts on its key rather than
            // being held off.
            GameState.keyLock = false;
            // GameState is static and shared across tests, so any transition left by an earlier
            // test is cleared here.
            GameState.transitionStage = 0;
            GameState.transitionDoor = 0;
            // Holds the surface clock off, so no tile rules or damage run in the frames tested
            GameState.cosmosTick = 20;
            return rocks;
        }

        [Fact]
        public void MiningGivesTheResourceAndBuildingTakesTheCost()
        {
            Entity rocks = SetUpPlayer();
            GameState.location = 2;
            // Body position 0,0 is tile 32,16 on rocks; its air tile is 32 rows further down
            rocks.map[32, 16] = 98;
            // Tile 7 goes on the air tile, which is where mining takes from.
            rocks.map[32, 48] = 7;

            // Enter with no build menu open mines: the tile's resource goes into the inventory and
            // the tile becomes 0.
            BodyProcessing.Process(new Input { enterKey = true }, new Beeper());
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, TileUtil.GetResourceFromTile(7)));
            Assert.Equal(0, rocks.map[32, 48]);

            // Habitat: every resource it needs, plus one spare of the first
            GameState.buildMenuOpen = true;
            GameState.buildChoice = 7;
            BuildTemplate habitat = Constant.BUILD_MENU[7];
            // A fresh empty inventory of 32 rows by 4 columns, so every count checked below comes
            // only from the loop.
            GameState.inventory = new short[32, 4];
            for (int i = 0; i < habitat.resources.GetLength(0); i++)
            {
                // Column 0 of each template row is a resource and column 1 its amount, which is
                // how the assertions below read them.
                InventoryUtil.Give(GameState.inventory, habitat.resources[i, 0], (short)(habitat.resources[i, 1] + (i == 0 ? 1 : 0)));
            }

            // Enter with the build menu open on choice 7 places the habitat on the tile just
            // emptied and takes its cost. The first resource drops to its spare 1 and the second
            // to 0.
            BodyProcessing.Process(new Input { enterKey = true }, new Beeper());
            Assert.Equal(habitat.tile, rocks.map[32, 48]);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, habitat.resources[0, 0]));
            Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, habitat.resources[1, 0]));
            // The emptied row is free for the next item
            Assert.Equal(0, GameState.inventory[1, 0]);
        }

        [Fact]
        public void ShopPurchaseTakesChitsAndGivesTheItem()
        {
            SetUpPlayer();
            GameState.location = 1;
            GameState.perspective = 5;
            GameState.room = 3;
            GameState.currentMenu = Constant.PARTS_MENU;
            GameState.menuChoice = 0;
            // Row 0 of PARTS_MENU holds the item in column 0 and its price in column 1, so the
            // player has exactly the price plus 5.
            GameState.chits = Constant.PARTS_MENU[0, 1] + 5;

            // In perspective 5, room 3, with the parts menu at choice 0, Enter buys row 0.
            StationProcessing.Process(new Input { enterKey = true }, new Beeper());
            Assert.Equal(5, GameState.chits);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, Constant.PARTS_MENU[0, 0]));

            // Too few chits: a warning, and nothing changes hands
            StationProcessing.Process(new Input { enterKey = true }, new Beeper());
            Assert.Equal(5, GameState.chits);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, Constant.PARTS_MENU[0, 0]));
            // The warning must equal the localised noFunds text exactly.
            Assert.Equal(GameState.text.GetText("noFunds"), GameState.warning);
        }

        [Fact]
        public void TransitionWithCinematicsGoesThroughTheDoor()
        {
            InitialisationUtil.ResetSettings();
            Game game = new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            SetUpPlayer();
            GameState.transitionCinematics = true;
            GameState.mode = 4;
            GameState.location = 1;
            GameState.perspective = 0;
            GameUtil.SendTransmission(0, "hello");

            // The door starts closing; the old view stays until it has closed
            game.Process(new Input { oKey = true }, new Beeper());
            // The first O press starts the door but does not move the player yet.
            Assert.Equal(1, GameState.location);
            Assert.Equal(1, GameState.transitionStage);

            bool closed = false;
            // At most 500 frames about 11 ms apart, roughly 5.5 seconds, so a transition that
            // never ends fails the checks rather than looping forever.
            for (int i = 0; i < 500 && GameState.transitionStage != 0; i++)
            {
                Thread.Sleep(11);
                game.Process(new Input(), new Beeper());
                // Checked on every frame, because by the time the stage is back to 0 the door has
                // opened again.
                closed |= GameState.transitionDoor >= GameState.midScreenY;
            }
            Assert.True(closed);
            Assert.Equal(0, GameState.transitionStage);
            // Only after the whole door cycle is the player in the cosmos with perspective 0.
            Assert.Equal(Constant.LOCATION_COSMOS, GameState.location);
            Assert.Equal(0, GameState.perspective);
        }

        [Fact]
        public void DamageIsTakenAndRepairedInEngineering()
        {
            SetUpPlayer();
            GameState.location = 1;
            GameState.perspective = 1;

            // COSMOS_DRIVE goes in damage slot 0, and its value is kept to find the matching
            // repair.
            byte damage = GameState.damages[0] = Tile.COSMOS_DRIVE;

            BuildTemplate repair = null;
            foreach (BuildTemplate template in Constant.REPAIR_MENU)
            {
                // The null check keeps the first template for this tile if several match.
                if (template.tile == damage && repair == null)
                {
                    repair = template;
                }
            }
            for (int i = 0; i < repair.resources.GetLength(0); i++)
            {
                // Exactly the repair's cost is given, so paying should leave each of these
                // resources at 0.
                InventoryUtil.Give(GameState.inventory, repair.resources[i, 0], repair.resources[i, 1]);
            }

            // Choice 0 points at the damage placed in slot 0.
            GameState.damageChoice = 0;
            // The repair cost is drawn clear of the petroop header
            new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            EngineeringRendering.Draw();
            // The header starts at character 41 of row 37 and the cost label sits on row 36, so
            // they do not share a row.
            Assert.StartsWith(GameState.text.GetText("petroop"), ScreenText.Row(37).Substring(41));
            Assert.Contains(GameState.text.GetText("repairCost"), ScreenText.Row(36));

            // P in engineering repairs the chosen damage: the drive leaves the damage list and the
            // cost is spent.
            EngineeringProcessing.Process(new Input { pKey = true }, new Beeper());
            Assert.False(AttributeUtil.Contains(GameState.damages, damage));
            Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, repair.resources[0, 0]));
        }
    }
}
