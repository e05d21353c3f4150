using System.Threading;
using Xunit;

namespace Startron.Tests
{
    /// <summary> Issue 13 job 5: on a surface - land, walk, mine, take apart, a super-structure, the energy funnel, docking </summary>
    public class SurfaceJobsTests
    {
        static Game game;
        static Entity moon;
        static Entity station;

        /// <summary>
        /// Playing on a bare-rock moon, the second body of a three-body system with a sun; the ship
        /// sits over column 32, row 16 of the near side, whose air tile is 32 rows further down
        /// </summary>
        static void SetUp()
        {
            InitialisationUtil.ResetSettings();
            GameUtil.ResetPlayer();
            game = new Game(120, 60);
            GeneralDrawUtil.CreateScreen();
            GameState.autosaveInterval = 10000;
            GameState.transitionCinematics = false;

            System system = new System("Testa", 12, 0, 0, 3);
            system.entities[0] = new Entity("Home", 3, 0, 50, 0);
            moon = new Entity("Moon", 2, 0, 80, 0) { width = 128, height = 64, map = new byte[128, 64], tempMap = new byte[128, 64] };
            for (int x = 0; x < 128; x++)
            {
                for (int y = 0; y < 32; y++)
                {
                    moon.map[x, y] = 98;
                }
            }
            system.entities[1] = moon;
            station = new Entity("Port", 7, 0, 120, 0) { width = 32, height = 32, map = new byte[32, 32], tempMap = new byte[32, 32] };
            system.entities[2] = station;
            GameState.systems = new[] { system };
            GameState.inSystem = 0;
            GameState.inEntity = GameState.targetEntity = 1;

            GameState.mode = 4;
            GameState.location = Constant.LOCATION_BODY;
            GameState.bodyPosX = GameState.camPosX = -32;
            GameState.bodyPosY = GameState.camPosY = 0;
            GameState.keyLock = false;
            GameState.energyFunnelZoomedIn = false;
            // Holds the surface clock off until a test lets it tick
            GameState.cosmosTick = 20;
        }

        /// <summary> One frame of the main loop with the keys set in input </summary>
        static void Frame(Input input)
        {
            game.Process(input, new Beeper());
            GeneralDrawUtil.ClearScreenBuffer();
            game.Draw();
        }

        [Fact]
        public void LandingFromTheSystemMapThenWalking()
        {
            SetUp();
            GameState.location = Constant.LOCATION_SYSTEM;
            GameState.bodyAvailable = true;
            moon.lastPlayerX = -20;
            moon.lastPlayerY = 3;

            Frame(new Input { iKey = true });
            Assert.Equal(Constant.LOCATION_BODY, GameState.location);
            Assert.Equal(-20, GameState.bodyPosX);
            Assert.Equal(3, GameState.bodyPosY);

            Frame(new Input { leftKey = true });
            Assert.Equal(-21, moon.lastPlayerX);
            // The ship is drawn one column left of the screen centre, pointing left
            Assert.Equal('←', GeneralDrawUtil.screen[59, 30].Character);
        }

        [Fact]
        public void FarSideBandInTheLastColumnIsDrawn()
        {
            SetUp();
            // Angle 120 faces direction 0; the far side shows columns 64 to 127
            moon.angle = 120;
            moon.map[127, 40] = 93;
            GameState.flipSide = true;

            Frame(new Input());
            Assert.Equal(Constant.LOCATION_BODY, GameState.location);
        }

        [Fact]
        public void MiningGivesTheGroundResourceWhenTheCountdownEnds()
        {
            SetUp();
            moon.map[32, 16] = 7;

            // Twenty steps of 100 ms; the first may pass in the same frame
            Frame(new Input { nKey = true });
            Assert.InRange(GameState.mineTick, 19, 20);
            Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, 7));

            GameState.mineTick = 1;
            Thread.Sleep(110);
            Frame(new Input());
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 7));
            Assert.Equal(0, GameState.mineTick);
        }

        [Fact]
        public void TakingApartRemovesTheAirTileThenTheGround()
        {
            SetUp();
            moon.map[32, 16] = 7;
            moon.map[32, 48] = 111;

            // A broken telepopper takes nothing apart
            GameState.damages[0] = 4;
            Frame(new Input { tKey = true });
            Assert.Equal(111, moon.map[32, 48]);
            Assert.Equal(GameState.text.GetText("damagedTelepopper"), GameState.warning);

            GameState.damages[0] = 0;
            Frame(new Input { tKey = true });
            Assert.Equal(0, moon.map[32, 48]);
            Assert.Equal(7, moon.map[32, 16]);

            // The ground of a moon goes back to bare rock, and its resource to the hold
            Frame(new Input { tKey = true });
            Assert.Equal(98, moon.map[32, 16]);
            Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 7));
        }

        [Fact]
        public void EnergyFunnelRisesOnTheTickAfterItsLastPieceIsBuilt()
        {
            SetUp();
            // A wire ring from (28, 12) to (32, 16) round nine power plants; the corner under the
            // ship is left for the build menu
            for (int x = 28; x <= 32; x++)
            {
                for (int y = 12; y <= 16; y++)
                {
                    if (x == 28 || x == 32 || y == 12 || y == 16)
                    {
                        moon.map[x, y] = 196;
                    }
                    else
                    {
                        moon.map[x, y + 32] = 111;
                    }
                }
            }
            moon.map[32, 16] = 98;
            GameState.buildUnlimited = true;
            GameState.buildMenuOpen = true;
            GameState.buildChoice = 2;

            Frame(new Input { enterKey = true });
            Assert.Equal(196, moon.map[32, 16]);

            GameState.cosmosTick = 0;
            Thread.Sleep(60);
            Frame(new Input());
            Assert.Equal(216, moon.map[30, 46]);
            Assert.Equal(0, moon.map[29, 45]);
            Assert.Equal(98, moon.map[28, 12]);
            Assert.Equal(98, moon.map[32, 16]);
        }

        [Fact]
        public void NineFactoriesBecomeTheShipFactoryWithThreeShips()
        {
            SetUp();
            // Eight factories from (30, 14) to (32, 16); the ninth is built under the ship
            for (int x = 30; x <= 32; x++)
            {
                for (int y = 14; y <= 16; y++)
                {
                    moon.map[x, y] = 108;
                }
            }
            moon.map[32, 16] = 98;
            GameState.buildUnlimited = true;
            GameState.buildMenuOpen = true;
            GameState.buildChoice = 13;

            Frame(new Input { enterKey = true });
            Assert.Equal(108, moon.map[32, 16]);

            GameState.cosmosTick = 0;
            Thread.Sleep(60);
            Frame(new Input());
            Assert.Equal(214, moon.map[31, 47]);
            Assert.Equal(98, moon.map[30, 14]);
            Assert.Equal(6, GameState.systems[0].entities.Length);
        }

        [Fact]
        public void EnergyFunnelChargedFromTheSunBurnsABodyElsewhere()
        {
            SetUp();
            System home = GameState.systems[0];
            System next = new System("Nexta", 12, 10, 0, 1);
            next.entities[0] = new Entity("Target", 1, 0, 40, 0);
            home.e = 1;
            GameState.systems = new[] { home, next };
            moon.map[32, 48] = 216;

            Frame(new Input { iKey = true });
            Assert.Equal(2, GameState.userInterface);
            Frame(new Input { fKey = true });
            Assert.Equal(217, moon.map[32, 48]);
            Assert.Equal(2, home.type);

            // Aimed at the body it stands on, it will not fire
            Frame(new Input { iKey = true });
            Frame(new Input { pKey = true });
            Assert.Equal(GameState.text.GetText("energyFunnelSelf"), GameState.warning);
            Assert.Same(moon, home.entities[1]);

            Frame(new Input { oKey = true });
            Frame(new Input { rightKey = true });
            Frame(new Input { iKey = true });
            Frame(new Input { pKey = true });
            Assert.Null(next.entities[0]);
            Assert.Equal(216, moon.map[32, 48]);
            Assert.Equal(16, GameState.energyFunnelFired);
            Assert.Equal(0, GameState.userInterface);
        }

        [Fact]
        public void DockingWorksOnlyFromTheLandingPad()
        {
            SetUp();
            GameState.inEntity = GameState.targetEntity = 2;
            GameState.bodyPosX = GameState.camPosX = 0;
            station.map[16, 8] = 103;

            Frame(new Input { gKey = true });
            Assert.Equal(0, GameState.perspective);

            station.map[16, 8] = 104;
            Frame(new Input { gKey = true });
            Assert.Equal(5, GameState.perspective);
            Assert.Equal(Constant.LOCATION_BODY, GameState.location);
        }
    }
}
