namespace Startron {
    /// <summary> Sets up settings, language, clouds and star fields </summary>
    class InitialisationUtil {

        // SETTINGS AND LANGUAGE

        /// <summary> Sets every setting to its default, before startron.cfg is read </summary>
        ///
        public static void ResetSettings() {
            GameState.playMusic = true;
            GameState.squished = false;
            GameState.cosmosName = "cosmos";
            GameState.buildUnlimited = false;
            GameState.refreshLinuxTerminalOnDraw = false;
            GameState.autosaveInterval = 600000;
            GameState.windowX = 0;
            GameState.windowY = 0;
            GameState.obfuscatePlayerData = false;
            GameState.transitionCinematics = true;
            GameState.beeperOn = true;

            GameState.languageSelector = 0;
            SwitchLanguage(Constant.LANGUAGES[0]);
        }

        /// <summary> Loads the texts of the named language </summary>
        ///
        public static void SwitchLanguage(string language) {
            GameState.language = language;
            GameState.text = new Text(language);
        }

        // CLOUDS AND STARS

        private static readonly global::System.Random random = new global::System.Random();

        /// <summary> Scatters clouds over a planet disc centred on column 64, in rows 1 to 63 </summary>
        ///
        public static void GenerateClouds(int screenWidth, int screenHeight) {
            for(int i = 0; i < GameState.clouds.Length; i++) {
                int y = 1 + random.Next(63);
                // Half the width of the disc in this row, so no cloud starts out in space
                int halfWidth = (int)(64 * global::System.Math.Sqrt(1 - global::System.Math.Pow((y - 32) / 32.0, 2)));
                GameState.clouds[i] = new Cloud(64 - halfWidth + random.Next(2 * halfWidth + 1), y, random.Next(2) == 0);
            }
        }

        /// <summary> Sets the cloud limits: for each ground row, half the count of non-empty tiles on one side of the entity </summary>
        ///
        public static void CalculateCloudLimits(Entity entity) {
            int[] limits = new int[entity.height / 2];
            for(int y = 0; y < limits.Length; y++) {
                int count = 0;
                for(int x = 0; x < entity.width / 2; x++) {
                    if(!TileUtil.TileIsEmpty(entity.map[x, y])) {
                        count++;
                    }
                }
                limits[y] = count / 2;
            }
            GameState.cloudLimits = limits;
        }

        /// <summary> Makes a star field: mostly 0 (none), with a few stars of 1 (white), 2 (grey) and 3 (dark grey) </summary>
        ///
        public static byte[,] GenerateStarField(int width, int height) {
            byte[,] stars = new byte[width, height];
            for(int x = 0; x < width; x++) {
                for(int y = 0; y < height; y++) {
                    if(random.Next(20) == 0) {
                        stars[x, y] = (byte)(1 + random.Next(3));
                    }
                }
            }
            return stars;
        }

    }
}
