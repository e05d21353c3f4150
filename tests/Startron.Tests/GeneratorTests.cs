using System.IO;
using Xunit;

namespace Startron.Tests {
    /// <summary> CosmosGenerator: a new cosmos as the menu's G makes it </summary>
    public class GeneratorTests {

        private static readonly string cosmosName = Path.Combine(Path.GetTempPath(), "startron-generatortests");

        private static void Generate() {
            InitialisationUtil.ResetSettings();
            GameState.cosmosName = cosmosName;
            File.Delete(cosmosName + ".cms");
            CosmosGenerator.Generate();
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
            File.Delete(cosmosName + ".cms");
        }
    }
}
