/*
 * Reads the game's files from disk into the shared static GameState: a key:value settings file, a
 * cosmos save made of key:value lines, and scene and image resources under res/. LoadCosmos walks
 * the save in file order. Each system line opens a new slot in GameState.systems, and the entity,
 * entityMap and entityInventory lines that follow attach to that system's most recent entity.
 * Older saves go through TwiddleUtil as each system line is read and again after the loop. Each
 * Load method wraps its file work in a catch-all, so it signals failure by returning false or
 * null, or by stopping silently, with values already assigned left in place.
 */
using System;
using System.IO;

namespace Startron {
    class ReadUtil {
     
      // **************************************** SETTINGS
     
        /// <summary> Loads the user settings from startron.cfg </summary>
        ///
        public static void LoadConfig() {
            
            // Any exception, such as a missing file or a value int.Parse rejects, ends the whole
            // read at that line; settings applied from earlier lines stay set and later lines are
            // skipped.
            try {
                foreach (string line in File.ReadAllLines("startron.cfg")) {
                    // A line must hold exactly one colon; a line with none, or with more (such as
                    // a value containing a colon), gives a part count other than two and is
                    // ignored.
                    string[] parts = line.Split(':');
                    if(parts.Length == 2) {
                        // Keys are matched after trimming but case-sensitively; unknown keys fall
                        // through with no effect.
                        switch(parts[0].Trim()) {
                            
                            case "language":
                                // The value goes to SwitchLanguage untrimmed, and the cycle-list
                                // index below is then found by comparing the resulting
                                // GameState.language against Constant.LANGUAGES.
                                InitialisationUtil.SwitchLanguage(parts[1]);

                                // detect which language to select in the cycle list
                                GameState.languageSelector = 0;
                                // The index is a byte and stays 0 when no entry matches, so the
                                // first language is shown as selected.
                                for(byte i = 0; i < Constant.LANGUAGES.Length; i++) { 
                                    if(Constant.LANGUAGES[i].Equals(GameState.language)) {
                                        GameState.languageSelector = i;
                                        break;
                                    }
                                }
                                break;

                            case "music":     
                                // Only the exact lower-case words on or true turn music on;
                                // anything else, including On, turns it off.
                                GameState.playMusic = parts[1].Trim().Equals("on") || parts[1].Trim().Equals("true");
                                break;

                            case "squished":  
                                GameState.squished = ProgramUtil.ParseBool(parts[1]);
                                break;

                            case "cosmos":
                                // Dots and both kinds of slash are removed, so the name cannot
                                // carry a path or an extension, which LoadCosmos and
                                // CheckForCosmos append themselves; for example ../saves/a.b
                                // becomes savesab.
                                GameState.cosmosName = parts[1].Replace(".", "").Replace("/", "").Replace("\\", "").Trim();
                                break;

                            case "unlimited":
                                GameState.buildUnlimited = ProgramUtil.ParseBool(parts[1]);
                                break;

                            case "refreshLinuxWindowOnDraw":
                                GameState.refreshLinuxTerminalOnDraw = ProgramUtil.ParseBool(parts[1]);
                                break;

                            case "autosave":
                                // int.Parse accepts surrounding spaces, but a non-numeric value
                                // throws and ends the read here and in the window settings below.
                                GameState.autosaveInterval = int.Parse(parts[1]);
                                break;

                            case "windowX":
                                GameState.windowX = int.Parse(parts[1]);
                                break;

                            case "windowY":
                                GameState.windowY = int.Parse(parts[1]);
                                break;

                            case "obfuscatePlayerData":
                                GameState.obfuscatePlayerData = ProgramUtil.ParseBool(parts[1]);
                                break;

                            case "transitionCinematics":
                                GameState.transitionCinematics = ProgramUtil.ParseBool(parts[1]);
                                break;

                            case "beeper":
                                GameState.beeperOn = ProgramUtil.ParseBool(parts[1]);
                                break;

                        }
                    }
                }
            }
            catch(Exception e) {}
        }

      // **************************************** GAME

        /// <summary>Detects whether to activate the main menu's Resume button</summary>
        ///
        public static void CheckForCosmos(string cosmosName) {

            // WriteUtil.saveThread must already exist, since its Status is read with no null
            // check; only the Running state hides the button, and any other state falls through to
            // the file check.
            if(WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
                GameState.cosmosExists = false; //'Resume' button shouldn't appear until the game is saved
                return;
            }
            GameState.cosmosExists = File.Exists(cosmosName + ".cms");
        }
        
        /// <summary> Loads the cosmos from save files into the game state </summary>
        /// 
        public static bool LoadCosmos(string cosmosName) {

            string cosmosVersion = "n/a";
            // The player is reset before the try, so it stays reset even when the load fails and
            // false is returned.
            GameUtil.ResetPlayer();

            try {
                string[] fileLines = File.ReadAllLines(cosmosName+".cms");

                // systemCount starts at -1 so the first system line raises it to index 0; it is
                // turned into a count after the loop.
                GameState.systemCount = -1;
                int entityCount = -1;
                int captainsLogCount = 0;
                // More than 128 system lines overflow this array, throw, and make the load return
                // false.
                GameState.systems = new System[128]; // start with a fixed system array

                foreach (string line in fileLines) {

                    string[] values;
                    if(GameState.playerDataObfuscated && !line.StartsWith("system") && !line.StartsWith("entity") && !line.StartsWith("entityMap") && !line.StartsWith("entityInventory")) {
                        values = ObfuscationUtil.Deobfuscate(line).Split(':', 2);
                    }
                    else {
                        values = line.Split(':', 2);
                    }
                    
                    
                    // Only the first colon splits, so a value such as a log entry may hold colons;
                    // lines without a colon are skipped.
                    if(values.Length == 2) {

                        string[] entries;

                        switch(values[0].Trim()) {
                            case  "version":
                                cosmosVersion = line.Split(':')[1];
                                break;

                            case "playerDataObfuscated":
                                GameState.playerDataObfuscated = ProgramUtil.ParseBool(line.Split(':')[1]);
                                break;

                            case "location":
                                GameState.location = byte.Parse(values[1]);
                                break;

                            case "perspective":
                                GameState.perspective = byte.Parse(values[1]);
                                break;

                            case "flipSide":
                                // Only the value 1 means true; any other byte means false.
                                GameState.flipSide = byte.Parse(values[1]) == 1;
                                break;

                            case "inventory":
                                // The list ends with a semicolon, so the empty last piece is
                                // skipped; for example 3,0;5,2; splits into three pieces and sets
                                // [0,0]=3, [0,1]=0, [1,0]=5, [1,1]=2.
                                entries = values[1].Split(';');
                                for(int i = 0; i < entries.Length - 1; i++) {
                                    string[] s = entries[i].Split(',');
                                    for(int j = 0; j < s.Length; j++) {
                                        GameState.inventory[i,j] = short.Parse(s[j]);
                                    }
                                }
                                break;

                            case "crew":
                                entries = values[1].Split(';');
                                for(int i = 0; i < entries.Length - 1; i++) {
                                    string[] s = entries[i].Split(',');
                                    for(int j = 0; j < s.Length; j++) {
                                        GameState.crew[i,j] = byte.Parse(s[j]);
                                    }
                                }
                                break;

                            case "addons":
                                entries = values[1].Split(';');
                                for(int i = 0; i < entries.Length - 1; i++) {
                                    // Uses the same trailing-semicolon format as inventory, with
                                    // one value per slot; more entries than the array holds throw
                                    // and fail the load.
                                    GameState.addons[i] = byte.Parse(entries[i]);
                                }
                                break;

                            case "damages":
                                entries = values[1].Split(';');
                                for(int i = 0; i < entries.Length - 1; i++) {
                                    GameState.damages[i] = byte.Parse(entries[i]);
                                }
                                break;

                            case "collectibles":
                                entries = values[1].Split(';');
                                for(int i = 0; i < entries.Length - 1; i++) {
                                    GameState.collectibles[i] = byte.Parse(entries[i]);
                                }
                                break;

                            case "cosmosX":
                                GameState.cosmosPosX = int.Parse(values[1]);
                                break;
                            
                            case "cosmosY":
                                GameState.cosmosPosY = int.Parse(values[1]);
                                break;

                            case "systemX":
                                GameState.systemPosX = int.Parse(values[1]);
                                break;
                            
                            case "systemY":
                                GameState.systemPosY = int.Parse(values[1]);
                                break;
                            
                            case "bodyX":
                                GameState.bodyPosX = int.Parse(values[1]);
                                break;
                            
                            case "bodyY":
                                GameState.bodyPosY = int.Parse(values[1]);
                                break;

                            case "inSystem":
                                GameState.inSystem = int.Parse(values[1]);
                                break;

                            case "inEntity":
                                // The target entity is set to the same index; both are reset to -1
                                // after the loop if the index lies past the current system's
                                // entities.
                                GameState.inEntity = GameState.targetEntity = int.Parse(values[1]);
                                break;

                            case "chits":
                                GameState.chits = int.Parse(values[1]);
                                break;

                            case "visitedSystems":
                                GameState.visitedSystems = int.Parse(values[1]);
                                break;

                            case "rockBlasterHighScore":
                                GameState.rockBlasterHighScore = int.Parse(values[1]);
                                break;

                            case "lintorianSystem":
                                GameState.lintorianSystem = int.Parse(values[1]);
                                break;

                            case "beeboopSystem":
                                GameState.beeboopSystem = int.Parse(values[1]);
                                break;

                            case "petroop":
                                GameState.petroop = int.Parse(values[1]);
                                break;

                            case "maxPetroop":
                                GameState.maxPetroop = int.Parse(values[1]);
                                break;

                            case "galaxyAngle":
                                GameState.galaxyAngle = int.Parse(values[1]);
                                break;

                            case "cosmosClock":
                                GameState.cosmosClock = long.Parse(values[1]);
                                break;

                            case "headline":
                                GameState.headline = values[1];
                                // A headline containing none of the known event texts in the
                                // current language is replaced with the eventTamper text, so a
                                // headline saved under another language is replaced as well.
                                if(!(
                                    GameState.headline.Contains(GameState.text.GetText("eventSpace")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventHiveDestroy")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventColony")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventGamble")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventPirate")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventCollectible")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventScience")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventTourism")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventPollution")) ||
                                    GameState.headline.Contains(GameState.text.GetText("eventGrogReveal"))
                                )) {
                                    GameState.headline = GameState.text.GetText("eventTamper");
                                }
                                break;

                            case "storyPoint":
                                GameState.storyPoint = byte.Parse(values[1]);
                                break;

                            case "engineColour":
                                GameState.engineColour = short.Parse(values[1]);
                                break;

                            case "shields":
                                GameState.shields = byte.Parse(values[1]) == 1;
                                break;

                            case "captainsLog":
                                // Entries fill the log array in file order; more entries than it
                                // holds throw and fail the load.
                                GameState.captainsLog[captainsLogCount] = values[1];
                                captainsLogCount++;
                                break;

                            case "transmission":
                                GameState.transmissions.Add(new Transmission(values[1]));
                                break;

                            case "system":

                                GameState.systemCount++;

                                string systemString = values[1];
                                // The upgrades are chained by version: a save before v0.71 gets
                                // both rewrites in order, while one from v0.71 up to v0.74 gets
                                // only the second.
                                if(ProgramUtil.IsVersionBefore(cosmosVersion, "v0.71")) {
                                    systemString = TwiddleUtil.TwiddleSystemV071(systemString);
                                }
                                if(ProgramUtil.IsVersionBefore(cosmosVersion, "v0.74")) {
                                    systemString = TwiddleUtil.TwiddleSystemV074(systemString);
                                }

                                GameState.systems[GameState.systemCount] = new System(systemString);
                                // entityCount restarts so that this system's first entity line
                                // writes slot 0.
                                entityCount = -1;
                                break;
                        
                            case "entity":
                                entityCount++;
                                string entityString = values[1];
                                // The literal null leaves an empty slot; an entityMap or
                                // entityInventory line following it would then dereference null
                                // and fail the load.
                                if(entityString == "null") {
                                    GameState.systems[GameState.systemCount].entities[entityCount] = null;
                                    break;
                                }
                                else {
                                    GameState.systems[GameState.systemCount].entities[entityCount] = new Entity(entityString);
                                }
                                break;

                            case "entityMap":
                                // This applies to the most recent entity line; a map line before
                                // any entity line in its system indexes -1 and fails the load.
                                GameState.systems[GameState.systemCount].entities[entityCount].SetMap(values[1]);
                                break;

                            case "entityInventory":
                                GameState.systems[GameState.systemCount].entities[entityCount].SetInventory(values[1]);
                                break;
                        }
                    }
                }

                // fix old data to match new conventions
                if(ProgramUtil.IsVersionBefore(cosmosVersion, "v0.77")) {
                    // This runs only after every system is read, and the petroop values set here
                    // override any read from the file.
                    TwiddleUtil.TwiddleCosmosV077(GameState.systems);
                    GameState.petroop = 5;
                    GameState.maxPetroop = 5;
                }


                if(GameState.transmissions.Count > 0) {
                    // Shows the newest transmission, or index 0 when there are none.
                    GameState.viewingTransmission = GameState.transmissions.Count - 1;
                }
                else {
                    GameState.viewingTransmission = 0;
                }

                // For example, three system lines leave indices 0 to 2, and the count becomes 3.
                GameState.systemCount++; // systemCount should always correspond to a length, not an index


                // set inEntity to -1 if the current entity is no longer valid (only for tampered cosmos)
                if(GameState.inEntity > GameUtil.GetCurrentSystem().entities.Length - 1) {
                    // Only an index past the end is cleared; a negative or in-range index is kept.
                    GameState.inEntity = GameState.targetEntity = -1;
                }

                if(!cosmosVersion.Equals("v0.77")) {
                    // Any version other than v0.77, including n/a when no version line was read,
                    // shows the old cosmos message.
                    GameUtil.SetMessage(GameState.text.GetText("oldCosmos"));
                }

                return true;
            }
            catch(Exception e) {
                // Any parse, index or null failure lands here, leaving GameState holding whatever
                // was loaded before it.
                return false;
            }

        }

        /// <summary> Loads a single-file visual scene </summary>
        /// 
        /// <returns>The string array of loaded scene</returns>
        public static string[] LoadScene(string sceneName) {
            
            try {
                // The path is relative to the working directory; a missing or unreadable file
                // yields null, which callers must check.
                return File.ReadAllLines("res/"+sceneName+".sce");
            }
            catch(Exception e) {
                return null;
            }
        }

        /// <summary> Loads a single-file contiguous image </summary>
        /// 
        /// <returns>The short[x,y] array of loaded image</returns>
        public static short[,] LoadImage(string imageName) {

            try {
                short[,] image = null;

                string[] fileLines = File.ReadAllLines("res/"+imageName+".img");
                int y = 0;

                foreach (string line in fileLines) {
                    string[] values = line.Split(',');

                    if(image == null) {
                        // Each line ends with a comma, so the width is one less than the piece
                        // count; for example 4,0,7, gives four pieces and a width of 3. Only the
                        // first line sets the width, and the height is the number of lines.
                        image = new short[values.Length - 1, fileLines.Length];
                    }
                    
                    // A later line wider than the first overflows the array and returns null; a
                    // shorter one leaves its remaining cells at 0.
                    for(int x = 0; x < values.Length - 1; x++) {
                        image[x,y] = short.Parse(values[x]);
                    }
                    
                    y++;
                }

                // An empty file never enters the loop, so null is returned.
                return image;
            }
            catch(Exception e) {
                return null;
            }
        }
    }
}
