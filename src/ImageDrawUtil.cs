namespace Startron
{
    /// <summary>
    /// Draws images, scenes and character portraits. Images are short[x, y] of colours 0 to 15,
    /// two pixel rows to a character cell.
    /// </summary>
    class ImageDrawUtil
    {
        // A portrait in the characterFrames strip is 6 by 8 pixels
        private const int FRAME_WIDTH = 6;
        private const int FRAME_HEIGHT = 8;

        /// <summary>
        /// Draws an image with its top left cell at x, y. A null image draws nothing.
        /// </summary>
        public static void DrawImage(short[,] image, int x, int y)
        {
            if (image == null) return;

            DrawPixels(image, 0, image.GetLength(0), image.GetLength(1), x, y);
        }

        /// <summary>
        /// Draws a scene from the top left of the screen, one line per row; spaces leave the
        /// screen as it is. A null scene draws nothing.
        /// </summary>
        public static void DrawScene(string[] scene)
        {
            if (scene == null) return;

            for (int j = 0; j < scene.Length; j++)
            {
                for (int i = 0; i < scene[j].Length; i++)
                {
                    if (scene[j][i] != ' ') GeneralDrawUtil.DrawCharacter(7, scene[j][i], i, j);
                }
            }
        }

        /// <summary>
        /// Draws portrait number frame, 6 columns by 4 rows, with its top left cell at x, y.
        /// </summary>
        public static void DrawCharacterFrame(byte frame, int x, int y)
        {
            if (Resource.characterFrames == null) return;

            DrawPixels(Resource.characterFrames, frame * FRAME_WIDTH, FRAME_WIDTH, FRAME_HEIGHT, x, y);
        }

        /// <summary>
        /// Draws a swatch and the number of each colour 0 to 15 on rows 10 to 25, beside the
        /// picture editor.
        /// </summary>
        public static void DrawColourTest()
        {
            for (short i = 0; i < 16; i++)
            {
                for (int j = 1; j < 5; j++)
                {
                    GeneralDrawUtil.DrawCharacter(i, '█', j, 10 + i);
                }

                GeneralDrawUtil.DrawText(i.ToString(), 6, 10 + i);
            }
        }

        /// <summary>
        /// Draws width by height pixels of the image from column startX on, as '▀' cells with the
        /// upper pixel in front and the lower behind; an odd last row keeps the background.
        /// </summary>
        private static void DrawPixels(short[,] image, int startX, int width, int height, int x, int y)
        {
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j += 2)
                {
                    if (j + 1 < height) GeneralDrawUtil.DrawCharacter(image[startX + i, j], image[startX + i, j + 1], '▀', x + i, y + (j / 2));
                    else GeneralDrawUtil.DrawCharacter(image[startX + i, j], '▀', x + i, y + (j / 2));
                }
            }
        }
    }
}
