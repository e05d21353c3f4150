/*
 * Writes the settings file and the cosmos save file as text, one "key:value" line per item, and
 * holds the background tasks that generate or save a cosmos. The save tasks read GameState.systems
 * and GameState.cosmosName only when they run, so both must be set before a task starts.
 * GetNewSaveThread sets GameState.savingTick before a save and SaveCosmos sets it again after
 * writing.
 */
using System.IO;
using System.Threading.Tasks;

namespace Startron
{
    class WriteUtil
    {
        public static Task generationThread;
        public static Task saveThread;

        /// <summary>
        /// new Task only creates the task; nothing runs until a caller starts it, and a Task can be
        /// started only once.
        /// </summary>
        static WriteUtil()
        {
            generationThread = new Task(() => { CosmosGenerator.Generate(); });
            saveThread = new Task(() => { WriteUtil.SaveCosmos(GameState.systems, GameState.cosmosName); });
        }

        /// <summary>
        /// Returns a fresh, unstarted save task on each call, since a Task that has already run
        /// cannot be started again.
        /// </summary>
        public static Task GetNewSaveThread()
        {
            GameState.savingTick = ProgramUtil.isWindows ? (short)15 : (short)40;
            return new Task(() => { WriteUtil.SaveCosmos(GameState.systems, GameState.cosmosName); });
        }

        public static void SaveConfig()
        {
            // StreamWriter with a path overwrites any existing startron.cfg in the working
            // directory; booleans are written as on or off.
            using(StreamWriter file = new StreamWriter("startron.cfg"))
            {
                file.WriteLine("language:" + GameState.language);
                file.WriteLine("music:" + (GameState.playMusic ? "on" : "off"));
                file.WriteLine("squished:" + (GameState.squished ? "on" : "off"));
                file.WriteLine("cosmos:" + GameState.cosmosName);
                file.WriteLine("unlimited:" + (GameState.buildUnlimited ? "on" : "off"));
                file.WriteLine("refreshLinuxWindowOnDraw:" + (GameState.refreshLinuxTerminalOnDraw ? "on" : "off"));
                file.WriteLine("autosave:" + GameState.autosaveInterval);
                file.WriteLine("windowX:" + GameState.windowX);
                file.WriteLine("windowY:" + GameState.windowY);
                file.WriteLine("obfuscatePlayerData:" + (GameState.obfuscatePlayerData ? "on" : "off"));
                file.WriteLine("transitionCinematics:" + (GameState.transitionCinematics ? "on" : "off"));
                file.WriteLine("beeper:" + (GameState.beeperOn ? "on" : "off"));
            }
        }

        private static void SaveCosmos(System[] systems, string name)
        {
            GameState.cosmosExists = false;
            GameState.playerDataObfuscated = GameState.obfuscatePlayerData;
            string line = "";

            using(StreamWriter file = new StreamWriter(name + ".cms"))
            {
                // These two header lines use WriteLine directly rather than SaveLine, so they are
                // written unchanged whatever the flag holds; the flag itself is written as True or
                // False.
                file.WriteLine("version:v0.77");
                file.WriteLine("playerDataObfuscated:" + GameState.playerDataObfuscated);
                SaveLine(file, "location:" + GameState.location);
                SaveLine(file, "perspective:" + GameState.perspective);
                // Booleans here are stored as 1 or 0, unlike the on/off form of the settings file.
                // galaxyAngle below is cast to int, dropping any fraction.
                SaveLine(file, "flipSide:" + (GameState.flipSide ? 1 : 0));
                SaveLine(file, "cosmosX:" + GameState.cosmosPosX);
                SaveLine(file, "cosmosY:" + GameState.cosmosPosY);
                SaveLine(file, "systemX:" + GameState.systemPosX);
                SaveLine(file, "systemY:" + GameState.systemPosY);
                SaveLine(file, "bodyX:" + GameState.bodyPosX);
                SaveLine(file, "bodyY:" + GameState.bodyPosY);
                SaveLine(file, "inSystem:" + GameState.inSystem);
                SaveLine(file, "inEntity:" + GameState.inEntity);
                SaveLine(file, "chits:" + GameState.chits);
                SaveLine(file, "visitedSystems:" + GameState.visitedSystems);
                SaveLine(file, "rockBlasterHighScore:" + GameState.rockBlasterHighScore);
                SaveLine(file, "lintorianSystem:" + GameState.lintorianSystem);
                SaveLine(file, "beeboopSystem:" + GameState.beeboopSystem);
                SaveLine(file, "petroop:" + GameState.petroop);
                SaveLine(file, "maxPetroop:" + GameState.maxPetroop);
                SaveLine(file, "galaxyAngle:" + (int)GameState.galaxyAngle);
                SaveLine(file, "cosmosClock:" + GameState.cosmosClock);
                SaveLine(file, "headline:" + GameState.headline);
                SaveLine(file, "storyPoint:" + GameState.storyPoint);
                SaveLine(file, "engineColour:" + GameState.engineColour);
                SaveLine(file, "shields:" + (GameState.shields ? 1 : 0));
                foreach(Transmission transmission in GameState.transmissions)
                {
                    SaveLine(file, "transmission:" + transmission.ToString());
                }
                // Fixed counts are written whatever the arrays hold: 16 log lines, 32 inventory
                // pairs, 12 crew pairs, 4 addons, 4 damages and 16 collectibles. Each entry ends
                // with ';', as in "inventory:3,1;0,0;...".
                for(int i = 0; i < 16; i++)
                {
                    SaveLine(file, "captainsLog:" + GameState.captainsLog[i]);
                }
                line = "inventory:";
                for(int i = 0; i < 32; i++)
                {
                    line += GameState.inventory[i, 0] + "," + GameState.inventory[i, 1] + ";";
                }
                SaveLine(file, line);
                line = "crew:";
                for(int i = 0; i < 12; i++)
                {
                    line += GameState.crew[i, 0] + "," + GameState.crew[i, 1] + ";";
                }
                SaveLine(file, line);
                line = "addons:";
                for(int i = 0; i < 4; i++)
                {
                    line += GameState.addons[i] + ";";
                }
                SaveLine(file, line);
                line = "damages:";
                for(int i = 0; i < 4; i++)
                {
                    line += GameState.damages[i] + ";";
                }
                SaveLine(file, line);
                line = "collectibles:";
                for(int i = 0; i < 16; i++)
                {
                    line += GameState.collectibles[i] + ";";
                }
                SaveLine(file, line);
                foreach(System system in systems)
                {
                    if(system != null)
                    {
                        file.Write(system.Serialise());
                    }
                }
            }
            GameState.savingTick = ProgramUtil.isWindows ? (short)15 : (short)40;
        }

        private static void SaveLine(StreamWriter file, string line)
        {
            if(GameState.playerDataObfuscated)
            {
                file.WriteLine(ObfuscationUtil.Obfuscate(line));
                return;
            }
            file.WriteLine(line);
        }
    }
}
