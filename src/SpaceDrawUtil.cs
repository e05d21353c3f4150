/*
 * Draws the space scene and map tiles as coloured console characters through
 * GeneralDrawUtil.DrawCharacter, reading camera, screen and animation values from GameState.
 * Filled circles, suns, spheres and eggs are first plotted into a shared 64 by 64 byte grid
 * centred on index 32. DrawCircleBuffer then folds each pair of grid rows into one half-block
 * character cell, so each of these shapes clears the grid before plotting. DrawBackdrop draws a
 * wrapped, scrolling star field and then the system centre, whose type byte selects a disc, sun,
 * wormhole, nebula, pulsar or an orbiting pair. The tile and connector methods map byte codes to
 * glyphs and colours, some animated by GameState.tileFrame, GameState.flash or random flicker.
 */
using System;
using System.Runtime.InteropServices;

namespace Startron
{
    /// <summary>
    /// Drawing utility class for the outer space environment
    /// </summary>
    class SpaceDrawUtil
    {
        #region  Fields

        // Conversion factor from degrees to radians
        private const double DegreesToRadians = Math.PI / 180;

        // A buffer for constructing circles and other complex shapes to avoid overdrawing
        private static readonly byte[,] circleBuffer;
        /// <summary>
        /// Star brightness grid, indexed [x, y], two screens wide and one screen high. Zero means
        /// no star; DrawBackdropStars draws 1 white, 2 grey and any other positive value dark grey.
        /// </summary>
        private static readonly byte[,] stars;
        /// <summary>
        /// A single shared generator drives the speckled suns and the randomly coloured or
        /// flickering tiles, so these change on every redraw.
        /// </summary>
        private static readonly Random random;

        #endregion

        #region  Constructor

        /// <summary>
        /// Runs once, before any member is first used, so GameState.screenWidth and screenHeight
        /// must already hold the screen size by then. The star field is sized from them here, while
        /// DrawBackdropStars loops over the current sizes when it reads the field, so those sizes
        /// must not grow afterwards.
        /// </summary>
        static SpaceDrawUtil()
        {
            // 64 by 64 lets shapes reach offsets from -32 to +31 around the centre index 32 on
            // each axis; plotting beyond that throws IndexOutOfRangeException.
            circleBuffer = new byte[64, 64]; // Generous buffer so it can be used for various shapes
            stars = InitialisationUtil.GenerateStarField(GameState.screenWidth*2, GameState.screenHeight);
            random = new Random();
        }

        #endregion

        #region  Circle Methods

        /// <summary>
        /// Wipes the buffer before drawing a new shape
        /// </summary>
        public static void ClearCircleBuffer()
        {
            // Zeroes all 4096 cells. Zero is the value DrawCircleBuffer skips, so without this the
            // previous shape's cells would be drawn again with the new one.
            for (int i = 0; i < 64; i++)
            {
                for (int j = 0; j < 64; j++)
                {
                    circleBuffer[i, j] = 0;
                }
            }
        }

        /// <summary>
        /// Draws the contents of the buffer to the screen as a circle
        /// </summary>
        private static void DrawCircleBuffer(short frontColour, short backColour, int x, int y)
        {
            // Column i maps to screen x + i - 32, and each even row j pairs with row j + 1 to form
            // one character cell at y + (j - 32) / 2. For example i = 40, j = 30 lands on (x + 8,
            // y - 1), with row 30 as its top half and row 31 as its bottom half.
            for (int i = 0; i < 64; i++)
            {
                for (int j = 0; j < 64; j += 2)
                {
                    // The top row's value picks the outer case and the bottom row's the inner
                    // case: 0 leaves that half alone, 1 paints it backColour and 2 paints it
                    // frontColour. '▀' covers a top-only half, '▄' a bottom-only half and '█' two
                    // halves of one colour; values above 2 match no case and leave the cell
                    // untouched.
                    switch (circleBuffer[i, j])
                    {
                        case 0:

                            switch (circleBuffer[i, j + 1])
                            {
                                // Both halves empty, so nothing is written and whatever the cell
                                // already held stays visible around the shape.
                                case 0: break;
                                case 1: GeneralDrawUtil.DrawCharacter(backColour, '▄', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                                case 2: GeneralDrawUtil.DrawCharacter(frontColour, '▄', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                            }
                            break;

                        case 1:

                            switch (circleBuffer[i, j + 1])
                            {
                                case 0: GeneralDrawUtil.DrawCharacter(backColour, '▀', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                                case 1: GeneralDrawUtil.DrawCharacter(backColour, backColour, '█', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                                // Mixed halves draw '▄' in frontColour over a backColour
                                // background, showing back colour on top and front colour
                                // underneath.
                                case 2: GeneralDrawUtil.DrawCharacter(frontColour, backColour, '▄', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                            }
                            break;

                        case 2:

                            switch (circleBuffer[i, j + 1])
                            {
                                case 0: GeneralDrawUtil.DrawCharacter(frontColour, '▀', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                                // The reverse mix: '▀' in frontColour over backColour gives front
                                // colour on top and back colour below.
                                case 1: GeneralDrawUtil.DrawCharacter(frontColour, backColour, '▀', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                                case 2: GeneralDrawUtil.DrawCharacter(frontColour, frontColour, '█', x + i - 32, (int)(y + (j - 32) * 0.5f)); break;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a circle of characters using the specified parameters
        /// </summary>
        public static void DrawCircle(short frontColour, short backColour, int x, int y, int radius, char character)
        {
            // Delegates with a 3 degree step, which plots 120 points around the outline.
            DrawCircle(frontColour, backColour, x, y, radius, character, 3);
        }


        /// <summary>
        /// Draws a circle of characters using the specified parameters
        /// </summary>
        public static void DrawCircle(short frontColour, short backColour, int x, int y, int radius, char character, int increment)
        {
            // 0.5 rather than 0.75 accounts for doubling of character height
            for (int i = 0; i < 360; i += increment)
            {
                // Angle 0 points straight up: sine gives the x offset and negative cosine the y
                // offset. For radius 10, i = 0 plots at (x, y - 5) and i = 90 at (x + 10, y). The
                // cast truncates toward zero, pulling points slightly inward, and nearby angles
                // can land on the same cell. The step must be positive or the loop never ends.
                int increaseX = (int)(Math.Sin(i * DegreesToRadians) * radius);
                int increaseY = (int)(-Math.Cos(i * DegreesToRadians) * radius * 0.5f);
                GeneralDrawUtil.DrawCharacter(frontColour, backColour, character, x + increaseX, y + increaseY);
            }
        }

        /// <summary>
        /// Draws a filled circle of characters using the specified parameters
        /// </summary>
        public static void DrawFilledCircle(short colour, int x, int y, int radius)
        {
            // The shared grid still holds the previous shape until it is cleared here.
            ClearCircleBuffer();
            // Fills the disc by walking rays 3 degrees apart outward in half-cell steps from 1 to
            // radius + 0.5. Radius must stay at or below 31 to keep 32 + offset inside the grid,
            // and a radius of 0 or less plots nothing. The y offset is not halved here, because
            // DrawCircleBuffer folds two grid rows into one cell.
            for (int i = 0; i < 360; i += 3)
            {
                for (float j = 1; j <= radius + 0.5f; j += 0.5f)
                {
                    int increaseX = (int)(Math.Sin(i * DegreesToRadians) * j);
                    int increaseY = (int)(-Math.Cos(i * DegreesToRadians) * j);
                    // Every point is marked 1, which DrawCircleBuffer paints with its back colour
                    // argument. Both arguments are the same colour here, so the disc is solid.
                    circleBuffer[32 + increaseX, 32 + increaseY] = 1;
                }
            }

            DrawCircleBuffer(colour, colour, x, y);
        }

        #endregion

        #region Backdrop Methods

        /// <summary>
        /// Gets the stars and skybox backdrops for drawing around and a celestial body
        /// </summary>
        public static void DrawBackdrop(System inSystem, Entity inEntity)
        {
            // Stars go first and the system centre is drawn after them.
            DrawBackdropStars(inEntity);
            DrawBackdropCentre(inSystem, inEntity);
        }


        /// <summary>
        /// Draws the background stars based on the prebuilt star field background
        /// </summary>
        public static void DrawBackdropStars(Entity inEntity)
        {
            // Get the background offsets
            int bgOffsetY = GameState.camPosY / 4; // Fractional scaling
            // Stays 0 when no entity is given, so the star field then shifts only with camera
            // position, the system value and the flip side.
            int bgOffsetEntityX = 0;

            // You are in space
            if (inEntity != null)
            {
                // Precedence makes this (360 - (angle - 3 * cam3DAY) / 360) * 2 * screenWidth.
                // With angle 90, cam3DAY 0 and screenWidth 100 that is 359.75 * 200 = 71950. The
                // wrap loops below fold this to the same result as a shift of 71950 mod 200 = 150
                // columns left.
                bgOffsetEntityX = (int)((360d - (inEntity.angle - (GameState.cam3DAY * 3d)) / 360d) * GameState.screenWidth * 2d); // Fractional scaling
            }

            // Draw the stars in the star field
            for (short starX = 0; starX < GameState.screenWidth * 2; starX++)
            {
                for (short starY = 0; starY < GameState.screenHeight; starY++)
                {
                    if (stars[starX, starY] > 0)
                    {
                        // Offset the x position by the entity offset and optionally -1 screenwidth and loop so it isn't off screen
                        int posX = starX + GameState.inSystem + GameState.camPosX - bgOffsetEntityX;
                        // flipSide shifts the view by one screen width, half of the two-screen
                        // star field, so the other half comes into view.
                        int flipSubtract = GameState.flipSide ? GameState.screenWidth : 0;
                        posX = posX - flipSubtract;

                        // Offset the y position by the vertical offset and loop it so it isn't off screen
                        int posY = starY + GameState.inSystem - bgOffsetY - (int)GameState.cam3DAX;

                        // These loops fold positions into 0 to 2 * screenWidth - 1 and 0 to
                        // screenHeight - 1, so stars scrolled past one edge reappear at the
                        // opposite edge.
                        while (posX < 0) { posX += GameState.screenWidth * 2; }
                        while (posX >= GameState.screenWidth * 2) { posX -= GameState.screenWidth * 2; }
                        // Vertically the pattern moves one row per four units of camPosY (integer
                        // division) plus the whole part of cam3DAX. GameState.inSystem is added to
                        // both axes alike.
                        while (posY < 0) { posY += GameState.screenHeight; }
                        while (posY >= GameState.screenHeight) { posY -= GameState.screenHeight; }

                        // Draw the star
                        GeneralDrawUtil.DrawCharacter(
                            stars[starX, starY] == 1 ? (short)ConsoleColor.White
                            : stars[starX, starY] == 2 ? (short)ConsoleColor.Gray : (short)ConsoleColor.DarkGray,
                            GameState.wipeColour, '.', posX, posY);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the backdrop effect of centres and objects beyond the normal draw distance
        /// </summary>
        private static void DrawBackdropCentre(System inSystem, Entity inEntity)
        {
            // Get the backdrop centre offsets
            int bgOffsetEntityX = 0;
            // Both offsets stay 0 with no entity. The squared distance sums x squared and 4 times
            // y squared, doubling y for the half-height cells; an entity's x and y replace the
            // system position. The entity offset maps (360 - angle + 2 * cam3DAY + 90) / 360 onto
            // a band four screens wide: angle 90, cam3DAY 0 and screenWidth 100 give 400 columns.
            // Outside the overview of a body and outside menu mode, the centre is also lifted by
            // halfMidScreenY + cam3DAX.
            int bgOffsetEntityY = 0;

            // Get the world positions as though of an orthographic camera
            float distanceToCentre = (GameState.systemPosX * GameState.systemPosX)
                + (GameState.systemPosY * GameState.systemPosY * 4);

            // Take into account the entity for background position
            if (inEntity != null)
            {
                // Get the world positions as though of an orthographic camera
                distanceToCentre = (inEntity.x * inEntity.x) + (inEntity.y * inEntity.y * 4);

                // Offset by position angle given scaling 4* width
                bgOffsetEntityX = (int)((360 - inEntity.angle + (GameState.cam3DAY * 2d) + 90d) / 360d * GameState.screenWidth * 4d);

                // No offset adjustments if standing beside a celestial body in a building to be able to use the doorways normally
                if ((GameState.perspective != Constant.OVERVIEW || GameState.location != Constant.LOCATION_BODY) && GameState.mode != Constant.MODE_MENU)
                {
                    // Offset to the side of the screen to use as backdrops
                    bgOffsetEntityY = -(int)(GameState.halfMidScreenY + GameState.cam3DAX);

                    // Check if the target is in a building and adjust the min and max screen width shifts accordingly so the action scene seems to move
                    if (inEntity.type == Constant.ENTITY_STATION)
                    {
                        // Each station room moves the centre 48 columns along the band.
                        bgOffsetEntityX += GameState.room * 48;
                    }
                }
            }

            // Apply offsets to the screen position and loop to the actual screen
            int posX = (GameState.screenWidth)
                + GameState.camPosX - bgOffsetEntityX - (GameState.flipSide ? GameState.screenWidth * 2 : 0);
            // In the entity branch cam3DAX is subtracted here as well as inside bgOffsetEntityY.
            // The centre moves 1.25 rows per unit of camPosY, against the star field's one row per
            // four units, so it moves faster than the stars.
            int posY = (int)(GameState.midScreenY + bgOffsetEntityY - (GameState.camPosY * 1.25f) - GameState.cam3DAX);
            // Wraps x into 0 to 4 * screenWidth - 1, a band twice as wide as the star field. With
            // screenWidth 100, camPosX 0, no flip and the 400-column offset above, posX = 100 -
            // 400 = -300, which wraps to 100 before halfMidScreenX is subtracted.
            while (posX < 0) { posX += GameState.screenWidth * 4; }
            while (posX >= GameState.screenWidth * 4) { posX -= GameState.screenWidth * 4; }

            // Clamp the scale so that it gets larger as you get closer to it
            float scale = 1000 / distanceToCentre;
            // The scale is 1000 divided by the squared distance, clamped to 0.2 to 1. A squared
            // distance of 2000 gives 0.5. Anything at or below 1000 gives 1, including 0, where
            // the float division yields infinity rather than throwing.
            if (scale > 1.0f) { scale = 1.0f; }
            if (scale < 0.2f) { scale = 0.2f; }

            // Draw the system centre
            DrawCentre(inSystem.type, posX - GameState.halfMidScreenX, posY, scale);
        }

        #endregion

        #region Other Object Methods

        /// <summary>
        /// Draws the passed in centre type to the screen at the specified location
        /// </summary>
        public static void DrawCentre(byte type, int centrePosX, int centrePosY, float scale)
        {
            // Type 0 and any value above 52 draw nothing. Sizes scale with the factor: at the
            // minimum scale 0.2, type 1 gets radius (int)(20 * 0.2) - 1 = 3. Type 4 gets (int)(3 *
            // 0.2) = 0, and DrawSun plots nothing at radius 0, so it disappears below roughly one
            // third scale.
            switch (type)
            {
                // Blank space; don't try to draw system centres in the middle of a building
                case 0: break;

                // Single non-burning centre types
                case 1: DrawFilledCircle((short)ConsoleColor.Black, centrePosX, centrePosY, (int)(20 * scale) - 1); break;
                case 2: DrawFilledCircle((short)ConsoleColor.White, centrePosX, centrePosY, (int)(20 * scale) - 1); break;
                case 3: DrawWormHole((centrePosX), (centrePosY), (int)(20 * scale), 2, GameState.wormHoleAngle); break;

                // Yellow types
                case 4: DrawSun((short)ConsoleColor.White, (short)ConsoleColor.Cyan, centrePosX, centrePosY, (int)(3 * scale)); break;
                case 5:
                    // Two arms half a turn apart start at the centre, and the sun is drawn after
                    // them at that shared point.
                    DrawPulsarArm((short)ConsoleColor.White, centrePosX, centrePosY, (int)GameState.pulsarAngle, (int)(16 * scale));
                    DrawPulsarArm((short)ConsoleColor.White, centrePosX, centrePosY, (int)(GameState.pulsarAngle + 180f), (int)(16 * scale));
                    DrawSun((short)ConsoleColor.White, (short)ConsoleColor.Cyan, centrePosX, centrePosY, (int)(3 * scale));
                    break;

                case 6: DrawSun((short)ConsoleColor.White, (short)ConsoleColor.Cyan, centrePosX, centrePosY, (int)(3 * scale)); break;
                // The nebula ignores scale. Its per-point rotation is a tenth of inSystem's last
                // digit; a remainder of 0, or a negative one, gives 0 or less, which DrawNebula
                // replaces with 0.1.
                case 7: DrawNebula((centrePosX), (centrePosY), 150, 2, 0.1f * (GameState.inSystem % 10)); break;

                // Hugely varying colours
                case 8: DrawSun((short)ConsoleColor.Black, (short)ConsoleColor.DarkGray, centrePosX, centrePosY, (int)(7 * scale)); break;
                case 9: DrawSun((short)ConsoleColor.DarkGray, (short)ConsoleColor.DarkRed, centrePosX, centrePosY, (int)(7 * scale)); break;
                case 10: DrawSun((short)ConsoleColor.DarkYellow, (short)ConsoleColor.DarkRed, centrePosX, centrePosY, (int)(7 * scale)); break;
                case 11: DrawSun((short)ConsoleColor.White, (short)ConsoleColor.Gray, centrePosX, centrePosY, (int)(7 * scale)); break;
                case 12: DrawSun((short)ConsoleColor.Yellow, (short)ConsoleColor.DarkYellow, centrePosX, centrePosY, (int)(11 * scale)); break;
                case 13: DrawSun((short)ConsoleColor.Red, (short)ConsoleColor.DarkRed, centrePosX, centrePosY, (int)(13 * scale)); break;
                case 14: DrawSun((short)ConsoleColor.Cyan, (short)ConsoleColor.DarkBlue, centrePosX, centrePosY, (int)(15 * scale)); break;
                case 15: DrawSun((short)ConsoleColor.Red, (short)ConsoleColor.DarkRed, centrePosX, centrePosY, (int)(21 * scale)); break;
                case 16: DrawSun((short)ConsoleColor.Cyan, (short)ConsoleColor.DarkBlue, centrePosX, centrePosY, (int)(19 * scale)); break;

                // Binaries!
                case 17: DrawBinaryCentres(1, 20, 1, 20, centrePosX, centrePosY, scale); break;
                case 18: DrawBinaryCentres(1, 20, 8, 7, centrePosX, centrePosY, scale); break;
                case 19: DrawBinaryCentres(1, 20, 9, 7, centrePosX, centrePosY, scale); break;
                case 20: DrawBinaryCentres(1, 20, 10, 7, centrePosX, centrePosY, scale); break;
                case 21: DrawBinaryCentres(1, 20, 11, 7, centrePosX, centrePosY, scale); break;
                case 22: DrawBinaryCentres(1, 20, 12, 11, centrePosX, centrePosY, scale); break;
                case 23: DrawBinaryCentres(1, 20, 13, 13, centrePosX, centrePosY, scale); break;
                case 24: DrawBinaryCentres(1, 20, 14, 15, centrePosX, centrePosY, scale); break;
                case 25: DrawBinaryCentres(8, 7, 8, 7, centrePosX, centrePosY, scale); break;
                case 26: DrawBinaryCentres(8, 7, 9, 7, centrePosX, centrePosY, scale); break;
                case 27: DrawBinaryCentres(8, 7, 10, 7, centrePosX, centrePosY, scale); break;
                case 28: DrawBinaryCentres(8, 7, 11, 7, centrePosX, centrePosY, scale); break;
                case 29: DrawBinaryCentres(8, 7, 12, 11, centrePosX, centrePosY, scale); break;
                case 30: DrawBinaryCentres(8, 7, 13, 13, centrePosX, centrePosY, scale); break;
                case 31: DrawBinaryCentres(8, 7, 14, 15, centrePosX, centrePosY, scale); break;
                case 32: DrawBinaryCentres(9, 7, 9, 7, centrePosX, centrePosY, scale); break;
                case 33: DrawBinaryCentres(9, 7, 10, 7, centrePosX, centrePosY, scale); break;
                case 34: DrawBinaryCentres(9, 7, 11, 7, centrePosX, centrePosY, scale); break;
                case 35: DrawBinaryCentres(9, 7, 12, 11, centrePosX, centrePosY, scale); break;
                case 36: DrawBinaryCentres(9, 7, 13, 13, centrePosX, centrePosY, scale); break;
                case 37: DrawBinaryCentres(9, 7, 14, 15, centrePosX, centrePosY, scale); break;
                case 38: DrawBinaryCentres(10, 7, 10, 7, centrePosX, centrePosY, scale); break;
                case 39: DrawBinaryCentres(10, 7, 11, 7, centrePosX, centrePosY, scale); break;
                case 40: DrawBinaryCentres(10, 7, 12, 11, centrePosX, centrePosY, scale); break;
                case 41: DrawBinaryCentres(10, 7, 13, 13, centrePosX, centrePosY, scale); break;
                case 42: DrawBinaryCentres(10, 7, 14, 15, centrePosX, centrePosY, scale); break;
                case 43: DrawBinaryCentres(11, 7, 11, 7, centrePosX, centrePosY, scale); break;
                case 44: DrawBinaryCentres(11, 7, 12, 11, centrePosX, centrePosY, scale); break;
                case 45: DrawBinaryCentres(11, 7, 13, 13, centrePosX, centrePosY, scale); break;
                case 46: DrawBinaryCentres(11, 7, 14, 15, centrePosX, centrePosY, scale); break;
                case 47: DrawBinaryCentres(12, 11, 12, 11, centrePosX, centrePosY, scale); break;
                case 48: DrawBinaryCentres(12, 11, 13, 13, centrePosX, centrePosY, scale); break;
                case 49: DrawBinaryCentres(12, 11, 14, 15, centrePosX, centrePosY, scale); break;
                case 50: DrawBinaryCentres(13, 13, 13, 13, centrePosX, centrePosY, scale); break;
                case 51: DrawBinaryCentres(13, 13, 14, 15, centrePosX, centrePosY, scale); break;
                case 52: DrawBinaryCentres(14, 15, 14, 15, centrePosX, centrePosY, scale); break;
            }
        }

        /// <summary>
        /// Draws a pair of centres as a binary for the supplied centre types
        /// </summary>
        private static void DrawBinaryCentres(byte centreA, int radiusA, byte centreB, int radiusB, int centrePosX, int centrePosY, float scale)
        {
            // The orbit angle is the whole degrees of cosmosClock modulo 360, so the pair turns as
            // the clock advances.
            int angle = (int)(GameState.cosmosClock % 360);

            double cosA = Math.Cos(angle * DegreesToRadians);
            // Centre A sits at this angle on a circle of radius radiusA * scale, and centre B sits
            // opposite it at radiusB * scale. At angle 0, scale 1 and radii 20 and 7, A lands 40
            // columns right and B 14 columns left. At angle 90, A is 20 rows down and B 7 rows up.
            double sinA = Math.Sin(angle * DegreesToRadians);

            // System centre, doubled horizontally to account for character height
            DrawCentre(centreA, centrePosX + (int)(cosA * radiusA * scale * 2), centrePosY + (int)(sinA * radiusA * scale), scale);

            // Orbiting centre
            DrawCentre(centreB, centrePosX + (int)(cosA * radiusB * -scale * 2), centrePosY + (int)(sinA * radiusB * -scale), scale);
        }

        /// <summary>
        /// Draws a sun like object given a colour scheme
        /// </summary>
        public static void DrawSun(short frontColour, short backColour, int x, int y, int radius)
        {
            // Fills the shared grid like DrawFilledCircle, but chooses 1 or 2 at random for each
            // point. Each redraw therefore speckles the disc differently between backColour and
            // frontColour.
            ClearCircleBuffer();
            int incrementBy = 2;
            // A radius above 6 halves the angle step to 1 degree, giving wider discs more rays.
            // Radius must stay at or below 31 for the grid; the largest caller value, 21 at scale
            // 1, fits.
            if (radius > 6) { incrementBy = 1; }

            for (int i = 0; i < 360; i += incrementBy)
            {
                for (float j = 1; j <= radius + 0.5f; j += 0.5f)
                {
                    int increaseX = (int)(Math.Sin(i * DegreesToRadians) * j);
                    int increaseY = (int)(-Math.Cos(i * DegreesToRadians) * j);
                    // Random.Next(2) returns 0 or 1, so each point becomes 1 (back colour) or 2
                    // (front colour). Later rays that hit the same cell overwrite earlier ones.
                    circleBuffer[32 + increaseX, 32 + increaseY] = (byte)(1 + random.Next(2));
                }
            }

            DrawCircleBuffer(frontColour, backColour, x, y);
        }

        /// <summary>
        /// Draws a pulsar arm at the specified angle
        /// </summary>
        public static void DrawPulsarArm(short colour, int x, int y, int angle, int length)
        {
            // Steps length cells outward from (x, y) along angle, doubling the x step for the cell
            // shape. Angle 0 with length 3 plots x, x + 2 and x + 4 on row y. A length of 0 or
            // less draws nothing.
            for (int i = 0; i < length; i ++)
            {
                int posX = (int)(x + 2 * i * Math.Cos(angle * DegreesToRadians));
                int posY = (int)(y + i * Math.Sin(angle * DegreesToRadians));

                GeneralDrawUtil.DrawCharacter(colour, '≡', posX, posY);
            }
        }

        /// <summary>
        /// Draws nebula like swirls from the specified parameters over each other to give the effect of nebula speckles
        /// </summary>
        public static void DrawNebula(int x, int y, int radius, int gapSize, float masterAngleOffset)
        {
            // A zero or negative step becomes 0.1, so successive rings still start at different
            // angles.
            if(masterAngleOffset <= 0.0f) { masterAngleOffset = 0.1f; }

            // Rings below a third of radius are dark blue, those below two thirds dark red, and
            // the rest dark magenta; with radius 150 the cut points are 50 and 100.
            int thirdRadius = radius / 3;
            int twoThirdsRadius = 2 * thirdRadius;

            // Used to increment per line drawn
            float masterAngle = 0;

            // Rings run from 1 to radius every gapSize cells, so gapSize must be positive. The
            // angle step radius + 1 - i shrinks as rings grow, giving outer rings more points.
            // With radius 150, ring 1 steps 150 degrees for 3 points, while ring 149 steps 2
            // degrees for 180 points.
            for (int i = 1; i <= radius; i += gapSize)
            {
                // Each ring starts at the whole degree masterAngle has reached. masterAngle grows
                // by masterAngleOffset per plotted point, so each ring is rotated relative to the
                // one before.
                int angle = (int)masterAngle;
                short colour;

                // Stars are brightest in the middle
                if (i < thirdRadius) { colour = (short)ConsoleColor.DarkBlue; }
                else if (i < twoThirdsRadius) { colour = (short)ConsoleColor.DarkRed; }
                else { colour = (short)ConsoleColor.DarkMagenta; }

                for (int j = angle; j < 360 + angle; j += radius + 1 - i)
                {
                    int increaseX = (int)(Math.Sin(j * DegreesToRadians) * i);
                    // Uses the same up-at-zero convention as DrawCircle, with y halved.
                    int increaseY = (int)(-Math.Cos(j * DegreesToRadians) * i * 0.5f);

                    int posX = x + increaseX;
                    int posY = y + increaseY;

                    // Loop so it appears on screen
                    while (posX < 0) { posX += GameState.screenWidth; }
                    // Unlike the swirls, nebula points wrap around one screen width and height, so
                    // points past an edge reappear on the opposite side.
                    while (posX >= GameState.screenWidth) { posX -= GameState.screenWidth; }
                    while (posY < 0) { posY += GameState.screenHeight; }
                    while (posY >= GameState.screenHeight) { posY -= GameState.screenHeight; }

                    GeneralDrawUtil.DrawCharacter(colour, '≡', posX, posY);
                    masterAngle += masterAngleOffset;
                }
            }
        }

        /// <summary>
        /// Draws a wormhole centre object to the screen with the specified characteristics
        /// </summary>
        public static void DrawWormHole(int x, int y, int radius, int gapSize, float masterAngle)
        {
            // Both passes start from the same angle. The '▓' pass rotates half as much per point
            // and is drawn after the '░' pass. With gapSize 2, each DrawSwirl call runs only
            // spacing 1.
            DrawSwirl(x, y, radius, gapSize, 0.2f, masterAngle, '░');
            DrawSwirl(x, y, radius, gapSize, 0.1f, masterAngle, '▓');
        }

        /// <summary>
        /// Draws swirls from the specified parameters over each other to give the effect of galaxies
        /// </summary>
        public static void DrawGalaxy(int x, int y, int radius, float masterAngle)
        {
            // Seven '░' passes differ only in per-point rotation, and then two '▓' passes are
            // drawn after them. Inside DrawSwirl, gapSize 5 gives spacings 1 to 4, 25 gives 1 to
            // 24, and 3 gives 1 to 2.
            DrawSwirl(x, y, radius, 5, 0.2f, masterAngle, '░');
            DrawSwirl(x, y, radius, 5, 0.3f, masterAngle, '░');
            DrawSwirl(x, y, radius, 5, 0.4f, masterAngle, '░');
            DrawSwirl(x, y, radius, 5, 0.5f, masterAngle, '░');
            DrawSwirl(x, y, radius, 5, 0.6f, masterAngle, '░');
            DrawSwirl(x, y, radius, 5, 0.8f, masterAngle, '░');
            DrawSwirl(x, y, radius, 5, 0.9f, masterAngle, '░');
            DrawSwirl(x, y, radius, 25, 0.1f, masterAngle, '▓');
            DrawSwirl(x, y, radius, 3, 0.7f, masterAngle, '▓');
        }

        /// <summary>
        /// Draws swirls from the specified parameters over each other to give the effect of nebula and wormholes
        /// </summary>
        public static void DrawSwirl(int x, int y, int radius, int gapSize, float angleOffset, float masterAngle, char character)
        {
            // An angleOffset of zero or below becomes 0.1. masterAngle is a value parameter, so
            // the rotation it builds up stays inside this call.
            if (angleOffset <= 0.0f) { angleOffset = 0.1f; }

            // For radius 20, thirdRadius is 6 and twoThirdsRadius is 12, before the per-angle
            // widening below.
            int thirdRadius = radius / 3;
            int twoThirdsRadius = 2 * thirdRadius;

            // Spacings i run from 1 to gapSize - 1, so gapSize 1 or less draws nothing. Each
            // spacing redraws rings 1 to radius stepping by i, and around each ring the angle step
            // is radius + i.
            for (int i = 1; i < gapSize; i += 1)
            {
                for (int j = 1; j <= radius; j += i)
                {
                    int angle = (int)masterAngle;

                    // Each ring starts at the whole degree masterAngle has reached. With radius 20
                    // and spacing 1 the step is 21 degrees, giving 18 points per ring (0 to 357
                    // degrees past the start).
                    for (int k = angle; k < 360 + angle; k += radius + i)
                    {
                        // For the star and normal parts
                        int alteration = k % 25;
                        short colour;
                        int dist;

                        // k % 25 widens the white and magenta bands by 0 to 24 depending on angle,
                        // which makes the band edges uneven. At k = 30 the widening is 5, so with
                        // radius 20 the point is white while j < 11 and magenta while j < 17.
                        // Beyond that it is blue and pushed out by (30 % 7) * 5 = 10 cells.
                        if (j < thirdRadius + alteration)
                        {
                            colour = (short)ConsoleColor.White;
                            dist = j;
                        }
                        else if (j < twoThirdsRadius + alteration)
                        {
                            colour = (short)ConsoleColor.DarkMagenta;
                            dist = j;
                        }
                        else
                        {
                            colour = (short)ConsoleColor.DarkBlue;
                            dist = j + ((k % 7) * 5);
                        }

                        int increaseX = (int)(Math.Sin(k * DegreesToRadians) * dist);
                        int increaseY = (int)(-Math.Cos(k * DegreesToRadians) * (dist * 0.5f));

                        // Positions are passed on without the wrapping that DrawNebula applies.
                        GeneralDrawUtil.DrawCharacter(colour, character, x + increaseX, y + increaseY);
                        masterAngle += angleOffset;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a sphere character which may or may not look 3D depending on the amount of light
        /// </summary>
        public static void DrawSphere(short litColour, short colour, int x, int y, int radius, int angleFromLight)
        {
            // Clears the shared grid, then fills it like DrawFilledCircle with rays every 2
            // degrees, so radius must stay at or below 31.
            ClearCircleBuffer();
            for (int i = 0; i < 360; i += 2)
            {
                for (float j = 1; j <= radius + 0.5f; j += 0.5f)
                {
                    int increaseX = (int)(Math.Sin(i * DegreesToRadians) * j);
                    int increaseY = (int)(-Math.Cos(i * DegreesToRadians) * j);

                    // Reset so it's high enough to light the pixel
                    int newAngleFromLight = angleFromLight;
                    // These two shifts compare angles across the 0/360 seam, assuming
                    // angleFromLight lies in 0 to 360. With light at 350, ray 30 is compared
                    // against -10, whose window -100 to 80 contains it. With light at 20, ray 340
                    // is compared against 380, window 290 to 470.
                    if (i < 90 && newAngleFromLight + 90 > 360)
                    {
                        newAngleFromLight -= 360;
                    }

                    if (i > 270 && newAngleFromLight - 90 < 0)
                    {
                        newAngleFromLight += 360;
                    }

                    // Go back up pointer to other side if necessary
                    if (i > newAngleFromLight - 90 && i < newAngleFromLight + 90)
                    {
                        // Rays strictly within 90 degrees of the light get 1, which
                        // DrawCircleBuffer paints with colour, its back colour argument. All
                        // others get 2 and are painted with litColour, including rays exactly 90
                        // degrees away. With light 180, ray 90 gets 2 and ray 100 gets 1.
                        circleBuffer[32 + increaseX, 32 + increaseY] = 1;
                    }
                    else
                    {
                        circleBuffer[32 + increaseX, 32 + increaseY] = 2;
                    }
                }
            }

            // litColour goes in as the front colour and colour as the back colour, matching the 2
            // and 1 marks above.
            DrawCircleBuffer(litColour, colour, x, y);
        }

        /// <summary>
        /// Draws an egg character which may or may not look 3D depending on the amount of light
        /// used for ship cockpit visual
        /// </summary>
        public static void DrawEgg(short litColour, short colour, int x, int y, int radius, int angleFromLight)
        {
            // Builds the same two-tone disc as DrawSphere, then stretches the half above the
            // centre. For points with negative increaseY, it also marks row 32 + 1.5 * increaseY,
            // and the row below it, with the same value.
            ClearCircleBuffer();
            for (int i = 0; i < 360; i += 2)
            {
                for (float j = 1; j <= radius + 0.5f; j += 0.5f)
                {
                    int increaseX = (int)(Math.Sin(i * DegreesToRadians) * j);
                    int increaseY = (int)(-Math.Cos(i * DegreesToRadians) * j);

                    // Reset so it's high enough to light the pixel
                    int newAngleFromLight = angleFromLight;
                    if (i < 90 && newAngleFromLight + 90 > 360)
                    {
                        newAngleFromLight -= 360;
                    }

                    if (i > 270 && newAngleFromLight - 90 < 0)
                    {
                        newAngleFromLight += 360;
                    }

                    // Go back up pointer to other side if necessary
                    if (i > newAngleFromLight - 90 && i < newAngleFromLight + 90)
                    {
                        circleBuffer[32 + increaseX, 32 + increaseY] = 1;
                    }
                    else
                    {
                        circleBuffer[32 + increaseX, 32 + increaseY] = 2;
                    }

                    // Possibly fill in if the bottom part of the circle
                    if (increaseY < 0)
                    {
                        // Go back up pointer to other side if necessary
                        if (i > newAngleFromLight - 90 && i < newAngleFromLight + 90)
                        {
                            // The stretched rows reach 32 - 1.5 * radius, so radius must stay at
                            // or below 21: radius 21 reaches row (int)0.5 = 0, while 22 would
                            // reach -1 and throw. For radius 10, ray 0 marks rows 17 and 18
                            // besides row 22.
                            circleBuffer[32 + increaseX, (int)(32 + (increaseY * 1.5f))] = 1;
                            circleBuffer[32 + increaseX, (int)(32 + (increaseY * 1.5f)) + 1] = 1;
                        }
                        else
                        {
                            circleBuffer[32 + increaseX, (int)(32 + (increaseY * 1.5f))] = 2;
                            circleBuffer[32 + increaseX, (int)(32 + (increaseY * 1.5f)) + 1] = 2;
                        }
                    }
                }
            }

            DrawCircleBuffer(litColour, colour, x, y);
        }

        /// <summary>
        /// Draws a series of swirls to give the effect of folds in an atmosphere
        /// </summary>
        public static void DrawAtmosphere(short colour, int x, int y, int radiusMin, int radiusMax)
        {
            // Sweeps every whole degree and every half cell from radiusMin to radiusMax + 0.5,
            // with y halved. It only recolours the background of existing GeneralDrawUtil.screen
            // cells and skips positions off screen, so a ring may be partly clipped. If radiusMin
            // exceeds radiusMax + 0.5, nothing changes.
            for (int i = 0; i < 360; i ++)
            {
                for (float j = radiusMin; j <= radiusMax + 0.5f; j += 0.5f)
                {
                    int posX = x + (int)(Math.Sin(i * DegreesToRadians) * j);
                    int posY = y + (int)(-Math.Cos(i * DegreesToRadians) * j * 0.5f);

                    if (posX >= 0 && posX < GameState.screenWidth && posY >= 0 && posY < GameState.screenHeight)
                    {
                        GeneralDrawUtil.screen[posX, posY].BackColour = colour;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a gas giant character with floating swirls
        /// </summary>
        public static void DrawGasGiant(short primaryColour, short secondaryColour, int x, int y, int radius, float angleOffset, int masterAngleOffset)
        {
            // offset starts at 360 and drops by angleOffset after each ring, so each ring's points
            // start further back and the rings twist against each other. With angleOffset 5, ring
            // 1 starts at 360, ring 2 at 355 and ring 3 at 350.
            float offset = 360;
            // Rings below half the radius use secondaryColour and the rest use primaryColour. With
            // radius 1, innerRadius is 0, so the ring is primary.
            int innerRadius = radius / 2;

            for (int ringRadius = 1; ringRadius <= radius; ringRadius++)
            {
                for (int i = (int)offset; i < 360 + offset; i += 3)
                {
                    // masterAngleOffset rotates every ring by the same amount on top of the
                    // per-ring shift. Points are 3 degrees apart, with y halved.
                    int increaseX = (int)(Math.Sin((masterAngleOffset + i) * DegreesToRadians) * ringRadius);
                    int increaseY = (int)(-Math.Cos((masterAngleOffset + i) * DegreesToRadians) * ringRadius * 0.5f);

                    GeneralDrawUtil.DrawCharacter(ringRadius < innerRadius ? secondaryColour
                         : primaryColour, '≡', x + increaseX, y + increaseY);
                }

                offset -= angleOffset;
            }

            // Ring 1's offsets truncate almost entirely onto the centre cell. Drawing it last
            // leaves the centre in secondaryColour whatever ring 1 used.
            GeneralDrawUtil.DrawCharacter(secondaryColour, '≡', x, y);
        }

        #endregion

        #region Tile Drawing

        /// <summary>
        /// Draws the specified tile at the supplied x and y location
        /// </summary>
        public static void DrawTile(byte tile, int x, int y, bool lit)
        {
            // The lit flag picks brighter or darker variants of this palette. Tile values without
            // a case, such as 0, 15 or 18 to 31, draw nothing and leave the cell as it was.
            short ground = lit ? GameState.litGroundColour : GameState.darkGroundColour;
            short black = (short)ConsoleColor.Black;
            short light = lit ? (short)ConsoleColor.White : (short)ConsoleColor.Gray;
            short shade = lit ? (short)ConsoleColor.DarkGray : (short)ConsoleColor.Black;
            short metal = lit ? (short)ConsoleColor.Gray : (short)ConsoleColor.DarkGray;

            // Most cases draw one cell at (x, y). Cases 212 to 217 draw patterns reaching up to
            // two cells in each direction, so they can overwrite neighbouring cells drawn earlier.
            switch (tile)
            {
                case 1:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Cyan, ground, '≈', x, y); break;
                case 2:
                    GeneralDrawUtil.DrawCharacter(light, ground, 'α', x, y); break;
                case 3:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Magenta, ground, '■', x, y); break;
                case 4:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkGreen, ground, '#', x, y); break;
                case 5:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, ground, '#', x, y); break;
                case 6:
                    GeneralDrawUtil.DrawCharacter(black, ground, '≡', x, y); break;
                case 7:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkRed : (short)ConsoleColor.Red, ground, '■', x, y); break;
                case 8:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkRed : (short)ConsoleColor.Green, ground, '•', x, y); break;
                case 9:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Cyan : (short)ConsoleColor.DarkBlue, ground, '■', x, y); break;
                case 10:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkYellow, ground, '•', x, y); break;
                case 11:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkMagenta : (short)ConsoleColor.Magenta, ground, '░', x, y); break;
                case 12:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, ground, '♦', x, y); break;
                case 13:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkGreen : (short)ConsoleColor.DarkYellow, ground, '#', x, y); break;
                case 14:
                    GeneralDrawUtil.DrawCharacter(shade, ground, '•', x, y); break;
                case 16:
                    // Cases 16, 35, 131, 140 and 142 pick a colour again on every call, so they
                    // change between redraws.
                    GeneralDrawUtil.DrawCharacter(random.Next(2) == 0 ? (short)ConsoleColor.White : (short)ConsoleColor.Cyan, black, '█', x, y); break;
                case 17:
                    // Flickers out one time in three
                    if (random.Next(3) != 0)
                    {
                        GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Green, (short)ConsoleColor.DarkMagenta, '░', x, y);
                    }
                    break;
                case 32:
                    GeneralDrawUtil.DrawCharacter(metal, (short)ConsoleColor.Cyan, '◘', x, y); break;
                case 33:
                    GeneralDrawUtil.DrawCharacter(light, ground, '■', x, y); break;
                case 34:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Magenta, ground, '#', x, y); break;
                case 35:
                    GeneralDrawUtil.DrawCharacter(random.Next(2) == 0 ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, ground, '▲', x, y); break;
                case 36:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, ground, '▬', x, y); break;
                case 37:
                    GeneralDrawUtil.DrawCharacter(black, ground, '■', x, y); break;
                case 38:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkRed : (short)ConsoleColor.Red, ground, '▬', x, y); break;
                case 39:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkRed : (short)ConsoleColor.Green, ground, '▬', x, y); break;
                case 40:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Cyan : (short)ConsoleColor.DarkBlue, ground, '▬', x, y); break;
                case 41:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkYellow, ground, '▬', x, y); break;
                case 42:
                    GeneralDrawUtil.DrawCharacter(metal, lit ? (short)ConsoleColor.Red : (short)ConsoleColor.DarkMagenta, '◘', x, y); break;
                case 43:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, ground, ':', x, y); break;
                case 44:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkGreen : (short)ConsoleColor.DarkYellow, ground, '■', x, y); break;
                case 45:
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▬', x, y); break;
                case 46:
                    GeneralDrawUtil.DrawCharacter(metal, black, '◘', x, y); break;

                // Checkerboards
                case 64:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Gray, black, '░', x, y); break;
                case 65:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkGray, black, '▒', x, y); break;

                case 93:
                    // Cases 93, 99 and 100 use the dark ground as background whatever lit is, and
                    // use lit to choose the glyph: '░' when lit, '▓' when dark.
                    GeneralDrawUtil.DrawCharacter(ground, GameState.darkGroundColour, lit ? '░' : '▓', x, y); break;
                case 94:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, ground, '#', x, y); break;
                case 95:
                    GeneralDrawUtil.DrawCharacter(metal, shade, '▓', x, y); break;
                case 96:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Green, ground, 'α', x, y); break;
                case 97:
                    GeneralDrawUtil.DrawCharacter(light, ground, '☺', x, y); break;
                case 98:
                    GeneralDrawUtil.DrawCharacter(metal, ground, '█', x, y); break;
                case 99:
                    GeneralDrawUtil.DrawCharacter(black, GameState.darkGroundColour, lit ? '░' : '▓', x, y); break;
                case 100:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, GameState.darkGroundColour, lit ? '░' : '▓', x, y); break;
                case 101:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, GameState.darkGroundColour, '♣', x, y); break;
                case 102:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.White : (short)ConsoleColor.DarkGray,
                        lit ? (short)ConsoleColor.Blue : (short)ConsoleColor.DarkBlue, '▒', x, y);
                    break;
                case 103:
                case 121:
                    GeneralDrawUtil.DrawCharacter(shade, ground, '⌂', x, y); break;
                case 104:
                    // Case 104 switches its background with GameState.flash, alternating between
                    // dark red and dark blue.
                    GeneralDrawUtil.DrawCharacter(metal, GameState.flash ? (short)ConsoleColor.DarkRed : (short)ConsoleColor.DarkBlue, '◘', x, y); break;
                case 105:
                    GeneralDrawUtil.DrawCharacter(black, ground, 'Æ', x, y); break;
                case 106:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkBlue, ground, '¶', x, y); break;
                case 107:
                    GeneralDrawUtil.DrawCharacter(black, ground, 'Å', x, y); break;
                case 108:
                    GeneralDrawUtil.DrawCharacter(black, ground, '∩', x, y); break;
                case 109:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Cyan, shade, '♦', x, y); break;
                case 110:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Cyan, (short)ConsoleColor.DarkBlue, '≡', x, y); break;
                case 111:
                    GeneralDrawUtil.DrawCharacter(black, ground, 'Ω', x, y); break;

                // Direction arrows
                case 112:
                    // Arrow tiles are black when lit and grey when dark. 116/117 and 118/119 fall
                    // through to shared glyphs.
                    GeneralDrawUtil.DrawCharacter(lit ? black : (short)ConsoleColor.Gray, ground, '↑', x, y); break;
                case 113:
                    GeneralDrawUtil.DrawCharacter(lit ? black : (short)ConsoleColor.Gray, ground, '→', x, y); break;
                case 114:
                    GeneralDrawUtil.DrawCharacter(lit ? black : (short)ConsoleColor.Gray, ground, '↓', x, y); break;
                case 115:
                    GeneralDrawUtil.DrawCharacter(lit ? black : (short)ConsoleColor.Gray, ground, '←', x, y); break;
                case 116:
                case 117:
                    GeneralDrawUtil.DrawCharacter(lit ? black : (short)ConsoleColor.Gray, ground, '↕', x, y); break;
                case 118:
                case 119:
                    GeneralDrawUtil.DrawCharacter(lit ? black : (short)ConsoleColor.Gray, ground, '↔', x, y); break;

                case 120:
                    GeneralDrawUtil.DrawCharacter(light, lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, '◙', x, y); break;
                case 122:
                    GeneralDrawUtil.DrawCharacter(light, lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, '∩', x, y); break;
                case 123:
                    GeneralDrawUtil.DrawCharacter(light, ground, 'ß', x, y); break;
                case 124:
                    GeneralDrawUtil.DrawCharacter(shade, ground, '8', x, y); break;
                case 125:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Yellow : (short)ConsoleColor.DarkYellow, ground, '♦', x, y); break;
                case 126:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, metal, '∩', x, y); break;
                case 128:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Green, ground, 'δ', x, y); break;
                case 129:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, ground, '☼', x, y); break;
                case 130:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Magenta, ground, '▄', x, y); break;
                case 131:
                    GeneralDrawUtil.DrawCharacter(random.Next(2) == 0 ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, ground, '♠', x, y); break;
                case 132:
                    GeneralDrawUtil.DrawCharacter(light, ground, '▒', x, y); break;
                case 133:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkBlue : (short)ConsoleColor.DarkMagenta, ground, '≡', x, y); break;
                case 134:
                    GeneralDrawUtil.DrawCharacter(metal, metal, '█', x, y); break;
                case 135:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Green, ground, '*', x, y); break;
                case 136:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Cyan, ground, '■', x, y); break;
                case 137:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkYellow, ground, '*', x, y); break;
                case 138:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Magenta : (short)ConsoleColor.DarkMagenta, ground, 'σ', x, y); break;
                case 139:
                    // Cases 139 and 143 use the single-colour overload, so only the foreground
                    // colour is given.
                    GeneralDrawUtil.DrawCharacter(ground, '#', x, y); break;
                case 140:
                    GeneralDrawUtil.DrawCharacter(random.Next(2) == 0 ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkYellow, (short)ConsoleColor.DarkMagenta, '░', x, y); break;
                case 141:
                    GeneralDrawUtil.DrawCharacter(black, ground, '▄', x, y); break;
                case 142:
                    GeneralDrawUtil.DrawCharacter(metal, random.Next(2) == 0 ? (short)ConsoleColor.DarkBlue : (short)ConsoleColor.Cyan, '◘', x, y); break;
                case 143:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.White, '#', x, y); break;
                case 144:
                    GeneralDrawUtil.DrawCharacter(shade, (short)ConsoleColor.DarkGray, '░', x, y); break;

                // Animated crossings
                case 204:
                    // Case 204 switches glyph with GameState.flash; 205 shows '╬' on tileFrame 0
                    // and '┼' on any other frame.
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen, ground, GameState.flash ? 'X' : '┼', x, y); break;
                case 205:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkRed : (short)ConsoleColor.Red, ground, GameState.tileFrame == 0 ? '╬' : '┼', x, y); break;

                // Spinning vortex
                case 212:
                    {
                        // Case 212 draws four diamonds two cells out on each axis and an '@' at
                        // the centre, then fills the eight cells around it with one of three swirl
                        // frames. tileFrame 1 and 2 have their own frames; every other value,
                        // including 0, uses the default.
                        short ring = lit ? (short)ConsoleColor.Green : (short)ConsoleColor.DarkGreen;
                        short ringBack = lit ? (short)ConsoleColor.DarkGray : (short)ConsoleColor.DarkMagenta;
                        short swirl = (short)ConsoleColor.DarkMagenta;

                        GeneralDrawUtil.DrawCharacter(ring, ringBack, '♦', x - 2, y);
                        GeneralDrawUtil.DrawCharacter(ring, ringBack, '♦', x + 2, y);
                        GeneralDrawUtil.DrawCharacter(ring, ringBack, '♦', x, y - 2);
                        GeneralDrawUtil.DrawCharacter(ring, ringBack, '♦', x, y + 2);
                        GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Red, black, '@', x, y);

                        switch (GameState.tileFrame)
                        {
                            case 1:
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x - 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x + 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(black, black, ' ', x - 1, y);
                                GeneralDrawUtil.DrawCharacter(black, black, ' ', x + 1, y);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x - 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x, y + 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x + 1, y + 1);
                                break;
                            case 2:
                                GeneralDrawUtil.DrawCharacter(black, black, ' ', x - 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x + 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '█', x - 1, y);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '█', x + 1, y);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x - 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x, y + 1);
                                GeneralDrawUtil.DrawCharacter(black, black, ' ', x + 1, y + 1);
                                break;
                            default:
                                GeneralDrawUtil.DrawCharacter(black, black, ' ', x - 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x + 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x - 1, y);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x + 1, y);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▀', x - 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(swirl, black, '▄', x, y + 1);
                                GeneralDrawUtil.DrawCharacter(black, black, ' ', x + 1, y + 1);
                                break;
                        }
                    }
                    break;

                // Rotating wheel
                case 213:
                    {
                        // Case 213 covers a five by five area: '0' at the centre, '¶' two rows up,
                        // '8' two rows down, and a frame-dependent ring on rows y - 1 to y + 1
                        // from x - 2 to x + 2.
                        short accent = lit ? (short)ConsoleColor.Cyan : (short)ConsoleColor.Blue;

                        GeneralDrawUtil.DrawCharacter(accent, light, '0', x, y);
                        GeneralDrawUtil.DrawCharacter(accent, light, '¶', x, y - 2);

                        switch (GameState.tileFrame)
                        {
                            case 1:
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x - 2, y - 1);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▀', x - 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x + 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▄', x + 2, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '█', x - 2, y);
                                GeneralDrawUtil.DrawCharacter(light, ground, '█', x + 2, y);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▀', x - 2, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x - 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x + 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▀', x + 2, y + 1);
                                break;
                            case 2:
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x - 2, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x - 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▀', x, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x + 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x + 2, y - 1);
                                GeneralDrawUtil.DrawCharacter(accent, light, '▀', x - 2, y);
                                GeneralDrawUtil.DrawCharacter(accent, light, '▀', x + 2, y);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x - 2, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x - 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x, y + 1);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▄', x + 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x + 2, y + 1);
                                break;
                            default:
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▄', x - 2, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x - 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x, y - 1);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▀', x + 1, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x + 2, y - 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '█', x - 2, y);
                                GeneralDrawUtil.DrawCharacter(accent, light, '▄', x + 2, y);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x - 2, y + 1);
                                GeneralDrawUtil.DrawCharacter(accent, ground, '▄', x - 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▄', x + 1, y + 1);
                                GeneralDrawUtil.DrawCharacter(light, ground, '▀', x + 2, y + 1);
                                break;
                        }

                        GeneralDrawUtil.DrawCharacter(accent, light, '8', x, y + 2);
                    }
                    break;

                // Animated console
                case 214:
                    // Case 214 draws a three by three block on a light background. The top row and
                    // left middle cell are fixed, while tileFrame changes the right middle cell
                    // and the bottom row.
                    GeneralDrawUtil.DrawCharacter(black, light, 'Φ', x, y);
                    GeneralDrawUtil.DrawCharacter(black, light, '▒', x - 1, y - 1);
                    GeneralDrawUtil.DrawCharacter(black, light, '▒', x, y - 1);
                    GeneralDrawUtil.DrawCharacter(black, light, '▒', x + 1, y - 1);
                    GeneralDrawUtil.DrawCharacter(black, light, '♦', x - 1, y);

                    switch (GameState.tileFrame)
                    {
                        case 1:
                            GeneralDrawUtil.DrawCharacter(black, light, '\\', x + 1, y);
                            GeneralDrawUtil.DrawCharacter(black, light, '↑', x - 1, y + 1);
                            GeneralDrawUtil.DrawCharacter(black, light, '▲', x, y + 1);
                            GeneralDrawUtil.DrawCharacter(black, light, '←', x + 1, y + 1);
                            break;
                        case 2:
                            GeneralDrawUtil.DrawCharacter(black, light, '\\', x + 1, y);
                            GeneralDrawUtil.DrawCharacter(black, light, '▲', x - 1, y + 1);
                            GeneralDrawUtil.DrawCharacter(black, light, '←', x, y + 1);
                            GeneralDrawUtil.DrawCharacter(black, light, '←', x + 1, y + 1);
                            break;
                        default:
                            GeneralDrawUtil.DrawCharacter(black, light, '_', x + 1, y);
                            GeneralDrawUtil.DrawCharacter(black, light, '↑', x - 1, y + 1);
                            GeneralDrawUtil.DrawCharacter(black, light, '←', x, y + 1);
                            GeneralDrawUtil.DrawCharacter(black, light, '▲', x + 1, y + 1);
                            break;
                    }
                    break;

                // Large dark structure
                case 215:
                    // Case 215 draws a fixed, unanimated shape in shade on ground, spanning rows y
                    // - 2 to y + 2.
                    GeneralDrawUtil.DrawCharacter(shade, ground, 'Ä', x, y);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '█', x, y - 2);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '█', x - 1, y - 1);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▀', x, y - 1);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '█', x + 1, y - 1);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '█', x - 2, y);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▒', x - 1, y);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▒', x + 1, y);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '█', x + 2, y);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '█', x - 2, y + 1);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▒', x - 1, y + 1);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▒', x + 1, y + 1);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '█', x + 2, y + 1);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▀', x - 1, y + 2);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▀', x, y + 2);
                    GeneralDrawUtil.DrawCharacter(shade, ground, '▀', x + 1, y + 2);
                    break;

                // Capsules, empty and filled
                case 216:
                    // The empty and filled capsules differ only in the inner colour passed on.
                    DrawCapsule((short)ConsoleColor.Black, x, y, lit);
                    break;
                case 217:
                    DrawCapsule((short)ConsoleColor.Blue, x, y, lit);
                    break;

                case 240:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Magenta : (short)ConsoleColor.DarkMagenta, ground, '☼', x, y); break;
                case 241:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Blue : (short)ConsoleColor.DarkBlue, ground, '»', x, y); break;
                case 243:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkYellow : (short)ConsoleColor.Gray, ground, '♀', x, y); break;
                case 244:
                    GeneralDrawUtil.DrawCharacter(black, ground, '♦', x, y); break;
                case 245:
                    GeneralDrawUtil.DrawCharacter(shade, light, '≡', x, y); break;
                case 246:
                    GeneralDrawUtil.DrawCharacter(light, ground, 'S', x, y); break;
                case 247:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.DarkMagenta : (short)ConsoleColor.DarkBlue, ground, 'ö', x, y); break;
                case 248:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkRed, metal, '@', x, y); break;
                case 249:
                    GeneralDrawUtil.DrawCharacter(light, ground, 'æ', x, y); break;
                case 250:
                    GeneralDrawUtil.DrawCharacter(black, ground, 'τ', x, y); break;
                case 251:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkYellow, ground, 'ä', x, y); break;
                case 252:
                    GeneralDrawUtil.DrawCharacter(light, ground, '≈', x, y); break;
            }
        }

        /// <summary>
        /// Draws a five by five capsule around a centre symbol with the given inner colour
        /// </summary>
        private static void DrawCapsule(short innerColour, int x, int y, bool lit)
        {
            // Draws a five by five frame whose four corners are left untouched. The top and bottom
            // rows have three cells over a dark grey rim, and the sides are solid at x - 2 and x +
            // 2. The cells round the green '±' centre mix light half blocks with plain innerColour
            // cells.
            short light = lit ? (short)ConsoleColor.White : (short)ConsoleColor.Gray;
            short rim = (short)ConsoleColor.DarkGray;

            GeneralDrawUtil.DrawCharacter((short)ConsoleColor.Green, innerColour, '±', x, y);
            GeneralDrawUtil.DrawCharacter(light, rim, '▄', x - 1, y - 2);
            GeneralDrawUtil.DrawCharacter(light, rim, '▄', x, y - 2);
            GeneralDrawUtil.DrawCharacter(light, rim, '▄', x + 1, y - 2);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '█', x - 2, y - 1);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '▀', x - 1, y - 1);
            GeneralDrawUtil.DrawCharacter(innerColour, innerColour, ' ', x, y - 1);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '▀', x + 1, y - 1);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '█', x + 2, y - 1);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '█', x - 2, y);
            GeneralDrawUtil.DrawCharacter(innerColour, innerColour, ' ', x - 1, y);
            GeneralDrawUtil.DrawCharacter(innerColour, innerColour, ' ', x + 1, y);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '█', x + 2, y);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '█', x - 2, y + 1);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '▄', x - 1, y + 1);
            GeneralDrawUtil.DrawCharacter(innerColour, innerColour, ' ', x, y + 1);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '▄', x + 1, y + 1);
            GeneralDrawUtil.DrawCharacter(light, innerColour, '█', x + 2, y + 1);
            GeneralDrawUtil.DrawCharacter(light, rim, '▀', x - 1, y + 2);
            GeneralDrawUtil.DrawCharacter(light, rim, '▀', x, y + 2);
            GeneralDrawUtil.DrawCharacter(light, rim, '▀', x + 1, y + 2);
        }

        /// <summary>
        /// Draws the specified connector tile at the supplied x and y location
        /// </summary>
        public static void DrawConnector(byte tile, int x, int y, int mapX, int mapY, bool lit, bool n, bool e, bool s, bool w)
        {
            char character;
            // n, e, s and w say which neighbours connect, and they select the box-drawing glyph
            // through GetSingleConnector or GetDoubleConnector. tile picks the style and colours,
            // while mapX and mapY only drive the animated patterns. Tile 184 and every value
            // without a case take the plain single-line default.
            short groundColour = lit ? GameState.litGroundColour : GameState.darkGroundColour;
            short shadeColour = lit ? (short)ConsoleColor.DarkGray : (short)ConsoleColor.Black;

            switch (tile)
            {
                // Pattern flashing between double and single lines
                case 185:
                case 186:
                case 187:
                case 188:
                case 189:
                case 190:
                case 191:
                    // Tiles 185 to 191 show a double line on the cells IsAnimatedFrameTile selects
                    // for the current frame and a dark blue single line elsewhere, so the double
                    // lines shift diagonally as tileFrame advances.
                    if (IsAnimatedFrameTile(mapX, mapY))
                    {
                        GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Black : (short)ConsoleColor.Gray, shadeColour, GetDoubleConnector(n, e, s, w), x, y);
                    }
                    else
                    {
                        GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkBlue, shadeColour, GetSingleConnector(n, e, s, w), x, y);
                    }
                    break;

                // Double lines
                case 192:
                    GeneralDrawUtil.DrawCharacter(shadeColour, groundColour, GetDoubleConnector(n, e, s, w), x, y);
                    break;

                // Double lines with animated faces
                case 193:
                case 194:
                case 195:
                    character = GetDoubleConnector(n, e, s, w);
                    // Tiles 193 to 195 replace the double line with a face on the same shifting
                    // diagonals.
                    if (IsAnimatedFrameTile(mapX, mapY))
                    {
                        character = '☺';
                    }
                    GeneralDrawUtil.DrawCharacter(shadeColour, groundColour, character, x, y);
                    break;

                // Single lines
                case 196:
                    GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkBlue, groundColour, GetSingleConnector(n, e, s, w), x, y);
                    break;

                // Single lines with a flashing checkerboard colour
                case 197:
                case 198:
                case 199:
                case 200:
                case 201:
                case 202:
                case 203:
                    character = GetSingleConnector(n, e, s, w);

                    // Colours cells by checkerboard parity and swaps the two sets with flash.
                    // While flash is set, cells whose mapX and mapY are both even or both odd are
                    // dark yellow, and otherwise the other cells are. For example, (2, 4) is dark
                    // yellow only while flash is set.
                    if ((GameState.flash && mapX % 2 == mapY % 2) || (!GameState.flash && mapX % 2 != mapY % 2))
                    {
                        GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkYellow, groundColour, character, x, y);
                    }
                    else
                    {
                        GeneralDrawUtil.DrawCharacter((short)ConsoleColor.DarkBlue, groundColour, character, x, y);
                    }
                    break;

                // Plain single lines
                case 184:
                default:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)ConsoleColor.Gray : (short)ConsoleColor.DarkGray, shadeColour, GetSingleConnector(n, e, s, w), x, y);
                    break;
            }
        }

        /// <summary>
        /// Checks whether the map position is highlighted in the current tile animation frame
        /// </summary>
        private static bool IsAnimatedFrameTile(int mapX, int mapY)
        {
            // For non-negative coordinates this is (mapX % 3 + mapY % 3) % 3 == tileFrame: frame 0
            // lists the pairs summing to 0 or 3, frame 1 those summing to 1 or 4, and frame 2
            // those summing to 2. For example, (4, 5) has remainders 1 and 2, summing to 3, so it
            // is selected in frame 0. A tileFrame outside 0 to 2 selects nothing.
            int remainderX = (mapX % 3);
            int remainderY = (mapY % 3);

            return (GameState.tileFrame == 0 && ((remainderX == 0 && remainderY == 0) || (remainderX == 2 && remainderY == 1) || (remainderX == 1 && remainderY == 2)))
                || (GameState.tileFrame == 1 && ((remainderX == 2 && remainderY == 2) || (remainderX == 1 && remainderY == 0) || (remainderX == 0 && remainderY == 1)))
                || (GameState.tileFrame == 2 && ((remainderX == 0 && remainderY == 2) || (remainderX == 1 && remainderY == 1) || (remainderX == 2 && remainderY == 0)));
        }

        /// <summary>
        /// Gets the single line box character joining the given neighbours
        /// </summary>
        private static char GetSingleConnector(bool n, bool e, bool s, bool w)
        {
            // The tests run in a fixed order: four-way, then three-way tees, then corners, then
            // straights. All sixteen neighbour combinations reach a glyph. A lone north or south
            // neighbour gives '│' and a lone east or west neighbour gives '─'. No neighbours at
            // all gives '─', because the !n && !s test comes before !e && !w.
            char character = '┼';
            if (n && e && s && w) { character = '┼'; }
            else if (!n && e && s && w) { character = '┬'; }
            else if (n && !e && s && w) { character = '┤'; }
            else if (n && e && !s && w) { character = '┴'; }
            else if (n && e && s && !w) { character = '├'; }
            else if (!n && !e && s && w) { character = '┐'; }
            else if (!n && e && s && !w) { character = '┌'; }
            else if (n && !e && !s && w) { character = '┘'; }
            else if (n && e && !s && !w) { character = '└'; }
            else if (!n && !s) { character = '─'; }
            else if (!e && !w) { character = '│'; }
            return character;
        }

        /// <summary>
        /// Gets the double line box character joining the given neighbours
        /// </summary>
        private static char GetDoubleConnector(bool n, bool e, bool s, bool w)
        {
            // Mirrors GetSingleConnector with double-line glyphs, so the sixteen combinations map
            // the same way; no neighbours gives '═'.
            char character = '╬';
            if (n && e && s && w) { character = '╬'; }
            else if (!n && e && s && w) { character = '╦'; }
            else if (n && !e && s && w) { character = '╣'; }
            else if (n && e && !s && w) { character = '╩'; }
            else if (n && e && s && !w) { character = '╠'; }
            else if (!n && !e && s && w) { character = '╗'; }
            else if (!n && e && s && !w) { character = '╔'; }
            else if (n && !e && !s && w) { character = '╝'; }
            else if (n && e && !s && !w) { character = '╚'; }
            else if (!n && !s) { character = '═'; }
            else if (!e && !w) { character = '║'; }
            return character;
        }

        /// <summary>
        /// Gets the appropriate star character for drawing in the galaxy backdrop
        /// </summary>
        public static char GetGalaxyCharacter(int counter)
        {
            char character;

            // Counters 1 to 9 each have their own glyph; 0, negatives and anything above 9 fall
            // back to '•'.
            switch (counter)
            {
                case 1: character = '○'; break;
                case 2: character = '§'; break;
                case 3: character = '~'; break;
                case 4: character = '$'; break;
                case 5: character = '∞'; break;
                case 6: character = 'δ'; break;
                case 7: character = 'Θ'; break;
                case 8: character = 'α'; break;
                case 9: character = '*'; break;
                default: character = '•'; break;
            }

            return character;
        }

        /// <summary>
        /// Gets the appropriate star colour for drawing in the galaxy backdrop
        /// </summary>
        public static short GetGalaxyColour(int counter)
        {
            short colour;

            // Counters 1 to 7 each have a colour. Every other value falls back to cyan, including
            // 8 and 9, which still have their own glyphs.
            switch (counter)
            {
                case 1: colour = (short)ConsoleColor.White; break;
                case 2: colour = (short)ConsoleColor.Gray; break;
                case 3: colour = (short)ConsoleColor.DarkGray; break;
                case 4: colour = (short)ConsoleColor.DarkYellow; break;
                case 5: colour = (short)ConsoleColor.Yellow; break;
                case 6: colour = (short)ConsoleColor.DarkBlue; break;
                case 7: colour = (short)ConsoleColor.Blue; break;
                default: colour = (short)ConsoleColor.Cyan; break;
            }

            return colour;
        }
        #endregion
    }
}
