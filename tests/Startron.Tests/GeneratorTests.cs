using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Startron.Tests {
    /// <summary> CosmosGenerator: a new cosmos as the menu's G makes it, loaded as the menu's Play loads it </summary>
    public class GeneratorTests {

        private static readonly string cosmosName = Path.Combine(Path.GetTempPath(), "startron-generatortests");

        private static void Generate() {
            InitialisationUtil.ResetSettings();
            GameState.cosmosName = cosmosName;
            File.Delete(cosmosName + ".cms");
            CosmosGenerator.Generate();
        }

        [Fact]
        public void GeneratedCosmosLoadsWithShipAtHome() {
            Generate();
            Assert.NotNull(GameState.cosmosReadout);

            // As MenuProcessing polls and then plays
            GameState.cosmosExists = false;
            ReadUtil.CheckForCosmos(GameState.cosmosName);
            Assert.True(GameState.cosmosExists);
            GameState.systems = null;
            Assert.True(ReadUtil.LoadCosmos(GameState.cosmosName));

            Assert.Equal(100, GameState.systemCount);
            Assert.Equal(0, GameState.inSystem);
            Assert.Equal(Constant.LOCATION_SYSTEM, GameState.location);
            Assert.Equal(GameState.systems[0].x, GameState.cosmosPosX);
            Assert.Equal(GameState.systems[0].y, GameState.cosmosPosY);
            // Not replaced by the tamper text
            Assert.Equal(GameState.text.GetText("eventSpace"), GameState.headline);
            Assert.Equal(128, GameState.systems[0].entities[0].map.GetLength(1));
            Assert.InRange(GameState.lintorianSystem, 1, 99);
            Assert.InRange(GameState.beeboopSystem, 1, 99);
            File.Delete(cosmosName + ".cms");
        }

        /// <summary> Walks the links as CosmosRendering.DrawLines does, giving up once it has seen more visits than systems </summary>
        private static void Walk(int index, int exclude, ref int visits) {
            visits++;
            if(visits > GameState.systemCount) {
                return;
            }
            System s = GameState.systems[index];
            if(exclude != 0 && s.n > -1) {
                Assert.Equal(index, GameState.systems[s.n].s);
                Assert.True(GameState.systems[s.n].y < s.y);
                Walk(s.n, 2, ref visits);
            }
            if(exclude != 2 && s.s > -1) {
                Assert.Equal(index, GameState.systems[s.s].n);
                Walk(s.s, 0, ref visits);
            }
            if(exclude != 1 && s.e > -1) {
                Assert.Equal(index, GameState.systems[s.e].w);
                Assert.True(GameState.systems[s.e].x > s.x);
                Walk(s.e, 3, ref visits);
            }
            if(exclude != 3 && s.w > -1) {
                Assert.Equal(index, GameState.systems[s.w].e);
                Walk(s.w, 1, ref visits);
            }
        }

        [Fact]
        public void LinksAreTwoWayTreeReachingEverySystem() {
            Generate();
            int visits = 0;
            Walk(0, 255, ref visits);
            // More would mean a loop, fewer a system the map cannot reach
            Assert.Equal(GameState.systemCount, visits);

            // A second generation is another cosmos
            int firstX = GameState.systems[1].x, firstY = GameState.systems[1].y;
            string firstName = GameState.systems[1].name;
            Generate();
            Assert.False(firstX == GameState.systems[1].x && firstY == GameState.systems[1].y && firstName == GameState.systems[1].name);
            File.Delete(cosmosName + ".cms");
        }

        [Fact]
        public void CosmosHoldsEveryEntityTypeWithMapsTheBodyCodeReads() {
            Generate();
            Dictionary<int, int[]> sizes = new Dictionary<int, int[]> {
                { 1, new[] { 64, 64 } }, { 2, new[] { 128, 64 } }, { 3, new[] { 256, 128 } }, { 4, new[] { 128, 128 } }, { 7, new[] { 32, 32 } }
            };
            SortedSet<int> types = new SortedSet<int>();
            for(int i = 0; i < GameState.systemCount; i++) {
                foreach(Entity e in GameState.systems[i].entities) {
                    types.Add(e.type);
                    if(sizes.TryGetValue(e.type, out int[] size)) {
                        Assert.Equal(size, new[] { e.map.GetLength(0), e.map.GetLength(1) });
                        Assert.Equal(size, new[] { e.tempMap.GetLength(0), e.tempMap.GetLength(1) });
                        Assert.Equal(size, new[] { e.width, e.height });
                    }
                    else {
                        Assert.Null(e.map);
                    }
                    // A station is entered from the dock the ship arrives on (bodyPos 0,0)
                    if(e.type == 7) {
                        Assert.Equal(104, e.map[16, 8]);
                    }
                }
            }
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, types);

            // Earth holds a petroop pump, and the story's first call comes from a station at 0,1
            Assert.Contains((byte)126, GameState.systems[0].entities[0].map.Cast<byte>());
            Assert.Equal(7, GameState.systems[0].entities[1].type);
            File.Delete(cosmosName + ".cms");
        }

        [Fact]
        public void MenuPlanetHasRoadsAndWiresOnItsFrontSide() {
            Entity planet = new Entity("Menu Prime", 3, 0, 50, 135);
            CosmosGenerator.GeneratePlanetMap(planet, true, false);
            bool road = false, wire = false;
            for(int x = 0; x < 128; x++) {
                for(int y = 0; y < 64; y++) {
                    road |= TileUtil.IsConnector(planet.map[x, y]);
                    wire |= TileUtil.IsConnectorWire(planet.map[x, y]);
                }
            }
            Assert.True(road && wire);
        }

        [Fact]
        public void OldCosmosUpgradeGivesHomePlanetAPump() {
            Entity planet = new Entity("Terra", 3, 0, 60, 90);
            CosmosGenerator.GeneratePlanetMap(planet, false, false);
            System home = new System("Sol", 12, 0, 0, 1);
            home.entities[0] = planet;

            // The twiddle swallows exceptions, so a pump that does not fit leaves no 126
            TwiddleUtil.TwiddleCosmosV077(new System[] { home });
            Assert.Contains((byte)126, new[] { planet.map[124, 4], planet.map[4, 4], planet.map[124, 60], planet.map[4, 60] });
        }
    }
}
