namespace Startron
{
    /// <summary>
    /// Holds the images, scenes, intro slides and wall textures, loaded once from res/.
    /// </summary>
    class Resource
    {
        // Menu title, four 16 by 12 pixel images side by side
        public static short[,] title1;
        public static short[,] title2;
        public static short[,] title3;
        public static short[,] title4;

        // Halves of the transition door, each covering half the screen
        public static short[,] transitionDoorTop;
        public static short[,] transitionDoorBottom;

        public static short[,] cobweb;

        public static string[] cargoBayScene;
        public static string[] engineeringScene;
        public static string[] readyroomScene;
        public static string[] barScene;
        public static string[] barcadeScene;
        public static string[] partsScene;
        public static string[] addonsScene;
        public static string[] scrapScene;
        public static string[] pirateScene;

        // One image for each item id; ids 240 to 255 are the collectibles
        public static short[][,] items = new short[256][,];

        // Character portraits side by side, 6 by 8 pixels each, for DrawCharacterFrame
        public static short[,] characterFrames;

        public static IntroSlide[] introSlides = new IntroSlide[0];

        // Wall textures of the 3-D maps, by Face3D.textureIndex
        public static Texture[] textures = new Texture[13];

        /// <summary>
        /// Loads everything. Missing files give null, which the drawing methods skip.
        /// </summary>
        public static void Load()
        {
            title1 = ReadUtil.LoadImage("images/title1");
            title2 = ReadUtil.LoadImage("images/title2");
            title3 = ReadUtil.LoadImage("images/title3");
            title4 = ReadUtil.LoadImage("images/title4");

            // The doors meet in the middle, so each is the screen width by half its height in
            // cells, twice that in pixel rows.
            transitionDoorTop = new short[GameState.screenWidth, GameState.midScreenY * 2];
            transitionDoorBottom = new short[GameState.screenWidth, GameState.midScreenY * 2];

            cobweb = ReadUtil.LoadImage("images/cobweb");

            cargoBayScene = ReadUtil.LoadScene("scenes/cargoBay");
            engineeringScene = ReadUtil.LoadScene("scenes/engineering");
            readyroomScene = ReadUtil.LoadScene("scenes/readyroom");
            barScene = ReadUtil.LoadScene("scenes/bar");
            barcadeScene = ReadUtil.LoadScene("scenes/barcade");
            partsScene = ReadUtil.LoadScene("scenes/parts");
            addonsScene = ReadUtil.LoadScene("scenes/addons");
            scrapScene = ReadUtil.LoadScene("scenes/scrap");
            pirateScene = ReadUtil.LoadScene("scenes/pirate");

            // Items fill 16 by 12 pixel insets and collectibles 10 column shelf slots.
            short[,] item = ReadUtil.LoadImage("images/item");
            short[,] collectible = ReadUtil.LoadImage("images/collectible");
            for (int i = 0; i < 256; i++)
            {
                items[i] = i >= 240 ? collectible : item;
            }

            characterFrames = ReadUtil.LoadImage("images/characters");

            introSlides = new IntroSlide[4];
            for (int i = 0; i < introSlides.Length; i++)
            {
                // Each slide stays 50 steps of 100 ms.
                introSlides[i] = new IntroSlide(0, 50,
                                                GameState.text.GetText("intro" + i + "Top"),
                                                GameState.text.GetText("intro" + i + "Middle"),
                                                GameState.text.GetText("intro" + i + "Bottom"),
                                                ReadUtil.LoadImage("images/intro" + i));
            }

            // The door walls 5, 6 and 9 go in buffer 1, so the alcoves behind them show through
            // their see-through pixels; every other wall is solid.
            for (int i = 0; i < textures.Length; i++)
            {
                textures[i] = new Texture((byte)(i == 5 || i == 6 || i == 9 ? 1 : 0), ReadUtil.LoadImage("images/texture" + i));
            }
        }
    }
}
