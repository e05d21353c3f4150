namespace Startron
{
    /// <summary>
    /// Draws a 3-D map into a pixel buffer twice the screen height, with the horizon at pixel row
    /// screenHeight, then copies it to the screen two pixel rows to a cell.
    /// </summary>
    class Graphics3DUtil
    {
        private const short FLOOR_COLOUR = 8;
        private const short CEILING_COLOUR = 8;

        // Pixel colours by [x, y]; -1 is empty and leaves the screen as it is
        private static short[,] pixels;

        // Per buffer type and column, the nearest face: its half-height in pixels (0 for none),
        // texture, position across the face from 0 to 1 and vertical offset
        private static double[,] depthHeight;
        private static int[,] depthTexture;
        private static double[,] depthAcross;
        private static int[,] depthOffset;

        /// <summary>
        /// Empties the pixel buffer and both depth buffers.
        /// </summary>
        public static void ClearBuffers()
        {
            if (pixels == null || pixels.GetLength(0) != GameState.screenWidth || pixels.GetLength(1) != GameState.screenHeight * 2)
            {
                pixels = new short[GameState.screenWidth, GameState.screenHeight * 2];
                depthHeight = new double[2, GameState.screenWidth];
                depthTexture = new int[2, GameState.screenWidth];
                depthAcross = new double[2, GameState.screenWidth];
                depthOffset = new int[2, GameState.screenWidth];
            }

            for (int x = 0; x < pixels.GetLength(0); x++)
            {
                for (int y = 0; y < pixels.GetLength(1); y++)
                {
                    pixels[x, y] = -1;
                }

                depthHeight[0, x] = 0;
                depthHeight[1, x] = 0;
            }
        }

        /// <summary>
        /// Puts a face from column xA to xB into the depth buffer of bufferType wherever it is
        /// nearer than the face already there. topA and bottomB give the half-heights at each end
        /// as distances from the horizon; yOffset moves the face up by that many pixels.
        /// </summary>
        public static void AddFaceToDepthBuffer(byte bufferType, int textureIndex, int xA, int topA, int xB, int bottomB, int yOffset)
        {
            double heightA = GameState.screenHeight - topA;
            double heightB = bottomB - GameState.screenHeight;

            for (int x = xA < 0 ? 0 : xA; x <= xB && x < GameState.screenWidth; x++)
            {
                double across = (double)(x - xA) / (xB - xA);
                // A nearer face is a taller one.
                double height = heightA + ((heightB - heightA) * across);

                if (height > depthHeight[bufferType, x])
                {
                    depthHeight[bufferType, x] = height;
                    depthTexture[bufferType, x] = textureIndex;
                    depthAcross[bufferType, x] = across;
                    depthOffset[bufferType, x] = yOffset;
                }
            }
        }

        /// <summary>
        /// Fills the floor below the horizon when the map has one, and the ceiling above it when
        /// the map has one.
        /// </summary>
        public static void DrawCeilingsAndFloors()
        {
            for (int x = 0; x < pixels.GetLength(0); x++)
            {
                for (int y = 0; y < pixels.GetLength(1); y++)
                {
                    if (y < GameState.screenHeight && GameState.currentMap.drawCeiling) pixels[x, y] = CEILING_COLOUR;
                    if (y >= GameState.screenHeight && GameState.currentMap.drawFloor) pixels[x, y] = FLOOR_COLOUR;
                }
            }
        }

        /// <summary>
        /// Draws a line of pixels from x1, y1 to x2, y2; the parts off the buffer are skipped.
        /// </summary>
        public static void DrawLine(short colour, int x1, int y1, int x2, int y2)
        {
            // The line is first cut to the buffer, so an end far off it (a node at the camera's
            // own spot has an infinite height) does not make the walk below billions of steps long
            double from = 0, to = 1;
            double[] starts = { x1, y1 };
            double[] deltas = { (double)x2 - x1, (double)y2 - y1 };
            for (int axis = 0; axis < 2; axis++)
            {
                double last = pixels.GetLength(axis) - 1;
                if (deltas[axis] == 0)
                {
                    if (starts[axis] < 0 || starts[axis] > last) return;
                    continue;
                }
                double a = -starts[axis] / deltas[axis];
                double b = (last - starts[axis]) / deltas[axis];
                from = global::System.Math.Max(from, global::System.Math.Min(a, b));
                to = global::System.Math.Min(to, global::System.Math.Max(a, b));
            }
            if (from > to) return;
            x2 = x1 + (int)global::System.Math.Round(to * deltas[0]);
            y2 = y1 + (int)global::System.Math.Round(to * deltas[1]);
            x1 += (int)global::System.Math.Round(from * deltas[0]);
            y1 += (int)global::System.Math.Round(from * deltas[1]);

            int dx = global::System.Math.Abs(x2 - x1);
            int dy = -global::System.Math.Abs(y2 - y1);
            int stepX = x1 < x2 ? 1 : -1;
            int stepY = y1 < y2 ? 1 : -1;
            int error = dx + dy;

            while (true)
            {
                if (x1 >= 0 && x1 < pixels.GetLength(0) && y1 >= 0 && y1 < pixels.GetLength(1)) pixels[x1, y1] = colour;

                if (x1 == x2 && y1 == y2) break;

                int doubleError = error * 2;
                if (doubleError >= dy)
                {
                    error += dy;
                    x1 += stepX;
                }
                if (doubleError <= dx)
                {
                    error += dx;
                    y1 += stepY;
                }
            }
        }

        /// <summary>
        /// Draws the nearest solid face of each column, then the nearest face of buffer 1 where
        /// it is nearer still; its pixels below 0 are see-through.
        /// </summary>
        public static void DrawWalls()
        {
            for (int bufferType = 0; bufferType < 2; bufferType++)
            {
                for (int x = 0; x < pixels.GetLength(0); x++)
                {
                    double height = depthHeight[bufferType, x];

                    if (height <= 0 || (bufferType == 1 && height < depthHeight[0, x])) continue;

                    short[,] image = Resource.textures[depthTexture[bufferType, x]].image;
                    int imageX = (int)(depthAcross[bufferType, x] * (image.GetLength(0) - 1));

                    // The horizon is at pixel row screenHeight, moved by the face's offset.
                    int top = (int)(GameState.screenHeight - depthOffset[bufferType, x] - height);
                    int bottom = (int)(GameState.screenHeight - depthOffset[bufferType, x] + height);

                    for (int y = top < 0 ? 0 : top; y <= bottom && y < pixels.GetLength(1); y++)
                    {
                        short colour = image[imageX, (y - top) * image.GetLength(1) / (bottom - top + 1)];

                        if (colour >= 0) pixels[x, y] = colour;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the pixel buffer to the screen as '▀' cells; empty pixels keep what is there.
        /// </summary>
        public static void DrawScreenBuffer()
        {
            for (int x = 0; x < pixels.GetLength(0); x++)
            {
                for (int y = 0; y < GameState.screenHeight; y++)
                {
                    short upper = pixels[x, y * 2];
                    short lower = pixels[x, (y * 2) + 1];

                    if (upper >= 0 && lower >= 0) GeneralDrawUtil.DrawCharacter(upper, lower, '▀', x, y);
                    else if (upper >= 0) GeneralDrawUtil.DrawCharacter(upper, '▀', x, y);
                    else if (lower >= 0) GeneralDrawUtil.DrawCharacter(lower, '▄', x, y);
                }
            }
        }
    }
}
