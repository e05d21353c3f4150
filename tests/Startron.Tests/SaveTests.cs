/*
 * Round-trips a built cosmos through the game's own save task and ReadUtil.LoadCosmos. BuildCosmos
 * fills GameState with two systems, bodies, a worm, player values and transmissions. PlayerValues
 * flattens the player part into one string, and System.Serialise does the same for each system. A
 * save followed by a load must therefore reproduce all three strings. Save waits on the background
 * task before and after ProgramUtil.Save. The second test rewrites the saved version line and
 * checks the changes the loader then makes to the cosmos.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Startron.Tests {
    /// <summary> Saving through the game's save task and loading through ReadUtil.LoadCosmos </summary>
    public class SaveTests {

        /// <summary>
        /// A path in the temp folder with no extension; saving adds .cms, and each test deletes
        /// that file at its end.
        /// </summary>
        private static readonly string cosmosName = Path.Combine(Path.GetTempPath(), "startron-savetests");

        /// <summary> A home system with a planet (map, inventory), an empty slot and a worm, and a second system with rocks </summary>
        private static void BuildCosmos() {
            InitialisationUtil.ResetSettings();
            GameUtil.ResetPlayer();
            GameState.cosmosName = cosmosName;

            System home = new System("Sol Prime", 12, 10, 20, 3);
            home.e = 1;
            home.flag = 3;
            home.visited = true;
            home.spaceColour = 2;
            Entity planet = new Entity("Terra Nova", 3, 1, 60, 90);
            // Fields get values other than their defaults, so a field lost in the save and load
            // would change the serialised string.
            planet.x = 7;
            planet.y = -4;
            planet.absentTime = 1234;
            planet.lastPlayerX = 40;
            planet.lastPlayerY = 22;
            planet.ratingTourism = 55;
            planet.varB = 5;
            planet.map = new byte[256, 128];
            for(int i = 0; i < 256; i++) {
                for(int j = 0; j < 128; j++) {
                    // The pattern keeps every value between 0 and 250 and varies from cell to
                    // cell, so a map read back in the wrong order would not match. For example,
                    // cell 1,0 holds 7 and cell 0,1 holds 3.
                    planet.map[i, j] = (byte)((i * 7 + j * 3) % 251);
                }
            }
            planet.tempMap = new byte[256, 128];
            planet.width = 256;
            planet.height = 128;
            planet.inventory[0, 0] = 5;
            planet.inventory[0, 1] = 12;
            planet.inventory[0, 3] = 2;
            home.entities[0] = planet;
            // Slot 1 stays null; the load must keep this empty slot between the planet and the
            // worm.
            home.entities[2] = new Entity("Ozzl", 8, 0, 120, 40, true, 30, 4, 100);

            System other = new System("Vex", 9, 3, 5, 1);
            other.w = 0;
            Entity rocks = new Entity("Grit", 1, 0, 45, 180);
            rocks.map = new byte[64, 64];
            // A single tile on the last row of the rocks map, checked after the load to show the
            // far edge came back.
            rocks.map[63, 10] = 250;
            rocks.tempMap = new byte[64, 64];
            rocks.width = rocks.height = 64;
            other.entities[0] = rocks;

            GameState.systems = new System[] { home, other };
            // The count is set apart from the array, so the load must restore it on its own.
            GameState.systemCount = 2;

            GameState.location = 2;
            GameState.perspective = 1;
            GameState.flipSide = true;
            GameState.cosmosPosX = 11;
            GameState.cosmosPosY = -3;
            GameState.systemPosX = 17;
            GameState.systemPosY = 19;
            GameState.bodyPosX = 70;
            GameState.bodyPosY = 33;
            GameState.inSystem = 0;
            GameState.inEntity = 0;
            GameState.chits = 321;
            GameState.visitedSystems = 4;
            GameState.rockBlasterHighScore = 900;
            GameState.lintorianSystem = 1;
            GameState.beeboopSystem = 0;
            GameState.petroop = 3;
            GameState.maxPetroop = 8;
            GameState.galaxyAngle = 47;
            GameState.cosmosClock = 98765;
            GameState.headline = GameState.text.GetText("eventSpace") + "Terra Nova";
            GameState.storyPoint = 6;
            GameState.engineColour = 9;
            GameState.shields = true;
            // Non-ASCII characters check that the text survives the encoding used for writing and
            // reading.
            GameState.captainsLog[3] = "Café ¢, day 3";
            GameState.inventory[4, 0] = 7;
            GameState.inventory[4, 1] = 99;
            GameState.crew[2, 0] = 1;
            GameState.crew[2, 1] = 4;
            GameState.addons[1] = 2;
            GameState.damages[0] = 3;
            GameState.collectibles[15] = 253;
            // The text holds a colon, commas, a tag, a percent sign and an ampersand; the load
            // test checks it comes back whole.
            GameState.transmissions.Add(new Transmission(5, 0, 2, -1, -1, "Coordinates: 4, 7<br/>50% off & more"));
            GameState.transmissions[0].seen = true;
            // A second transmission, unseen and with -1 in every index, so both kinds are written.
            GameState.transmissions.Add(new Transmission(24, -1, -1, -1, -1, "static"));
        }

        /// <summary> Every player value the save writes, in one string </summary>
        private static string PlayerValues() {
            // Values are turned into strings with "", so bools print as True or False. Only the
            // order has to match between the call before the save and the call after the load.
            List<string> values = new List<string> {
                "" + GameState.location, "" + GameState.perspective, "" + GameState.flipSide, "" + GameState.cosmosPosX, "" + GameState.cosmosPosY,
                "" + GameState.systemPosX, "" + GameState.systemPosY, "" + GameState.bodyPosX, "" + GameState.bodyPosY, "" + GameState.inSystem,
                "" + GameState.inEntity, "" + GameState.chits, "" + GameState.visitedSystems, "" + GameState.rockBlasterHighScore,
                "" + GameState.lintorianSystem, "" + GameState.beeboopSystem, "" + GameState.petroop, "" + GameState.maxPetroop,
                "" + GameState.galaxyAngle, "" + GameState.cosmosClock, GameState.headline, "" + GameState.storyPoint,
                "" + GameState.engineColour, "" + GameState.shields, string.Join("|", GameState.captainsLog),
                string.Join(",", GameState.addons), string.Join(",", GameState.damages), string.Join(",", GameState.collectibles)
            };
            foreach(Transmission t in GameState.transmissions) {
                values.Add(t.text + "/" + t.frame + "/" + t.systemIndex + "/" + t.entityIndex + "/" + t.seen + "/" + t.lineCount);
            }
            // All 32 inventory rows and 12 crew rows are included, but only their first two
            // columns.
            for(int i = 0; i < 32; i++) {
                values.Add(GameState.inventory[i, 0] + "," + GameState.inventory[i, 1]);
            }
            for(int i = 0; i < 12; i++) {
                values.Add(GameState.crew[i, 0] + "," + GameState.crew[i, 1]);
            }
            // One joined string lets a single Assert.Equal compare every player value.
            return string.Join("\n", values);
        }

        /// <summary> Saves through ProgramUtil.Save, the game's own save path, and waits for it </summary>
        private static void Save() {
            // A save still under way from an earlier test must end first, or ProgramUtil.Save leaves it be
            if(WriteUtil.saveThread.Status != TaskStatus.Created) {
                // A task still in Created was never started and would never end, so only a started
                // one is awaited. WhenAny completes when it ends without rethrowing any fault from
                // it.
                Task.WhenAny(WriteUtil.saveThread).Wait();
            }
            ProgramUtil.Save();
            // Blocks until the file is fully written so it can be read; unlike the wait above,
            // this rethrows a fault from the save.
            WriteUtil.saveThread.Wait();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SaveThenLoadGivesEverythingBack(bool obfuscate) {
            BuildCosmos();
            GameState.obfuscatePlayerData = obfuscate;
            // Taken before the save, as the values the load has to bring back.
            string player = PlayerValues();
            string home = GameState.systems[0].Serialise();
            string other = GameState.systems[1].Serialise();

            Save();
            string[] lines = File.ReadAllLines(cosmosName + ".cms");
            // With the flag off some line starts with chits; with it on, none does.
            Assert.Equal(obfuscate, !global::System.Array.Exists(lines, l => l.StartsWith("chits")));

            // A different cosmos in memory, so only the load can bring the values back
            GameState.systems = new System[] { new System("Elsewhere", 4, 0, 0, 0) };
            GameState.chits = 0;
            GameState.inventory[4, 1] = 0;
            GameState.captainsLog[3] = "";

            // LoadCosmos reports success by returning true.
            Assert.True(ReadUtil.LoadCosmos(cosmosName));

            Assert.Equal(2, GameState.systemCount);
            Assert.Equal(player, PlayerValues());
            Assert.Equal(home, GameState.systems[0].Serialise());
            Assert.Equal(other, GameState.systems[1].Serialise());
            Entity planet = GameState.systems[0].entities[0];
            Assert.Null(GameState.systems[0].entities[1]);
            // The load must rebuild tempMap at the same 256 by 128 size as the map.
            Assert.Equal(new[] { 256, 128 }, new[] { planet.tempMap.GetLength(0), planet.tempMap.GetLength(1) });
            Assert.Equal(250, GameState.systems[1].entities[0].map[63, 10]);
            Assert.Equal(2, planet.inventory[0, 3]);
            Assert.Equal("Coordinates: 4, 7<br/>50% off & more", GameState.transmissions[0].text);
            File.Delete(cosmosName + ".cms");
        }

        [Fact]
        public void SaveMarkedV070IsUpgraded() {
            BuildCosmos();
            GameState.obfuscatePlayerData = false;
            // Pre-v0.74 centres 2 and 9 become 12 (yellow sun) and 1 (black hole)
            GameState.systems[0].type = 2;
            GameState.systems[1].type = 9;
            // A copy of the planet's map from before the save, to count the tiles the upgrade
            // changes.
            byte[,] oldMap = (byte[,])GameState.systems[0].entities[0].map.Clone();

            Save();
            string[] lines = File.ReadAllLines(cosmosName + ".cms");
            // The first line is the version marker; replacing it makes the loader treat the file
            // as v0.70.
            lines[0] = "version:v0.70";
            File.WriteAllLines(cosmosName + ".cms", lines);

            Assert.True(ReadUtil.LoadCosmos(cosmosName));

            Assert.Equal(40, GameState.systems[0].x);
            Assert.Equal(40, GameState.systems[0].y);
            Assert.Equal(12, GameState.systems[0].type);
            Assert.Equal(1, GameState.systems[1].type);
            Assert.Single(GameState.systems[1].entities);
            // Both come back as 5 even though 3 and 8 were saved.
            Assert.Equal(5, GameState.petroop);
            Assert.Equal(5, GameState.maxPetroop);
            // The home planet always gets a petroop station
            byte[,] map = GameState.systems[0].entities[0].map;
            // Counts every tile that differs from the copy taken before the save.
            int changed = 0;
            for(int i = 0; i < 256; i++) {
                for(int j = 0; j < 128; j++) {
                    changed += map[i, j] != oldMap[i, j] ? 1 : 0;
                }
            }
            Assert.True(changed > 0);
            // The upgrade also leaves the localised oldCosmos text as the message.
            Assert.Equal(GameState.text.GetText("oldCosmos"), GameState.message);
            File.Delete(cosmosName + ".cms");
        }
    }
}
