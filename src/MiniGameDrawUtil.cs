/*
 * Draws mini-game pictures out of single characters through GeneralDrawUtil: a spoked rock clipped
 * to a rectangle, and the face or back of a playing card. The card methods take the card's centre,
 * size the card from the sideways flag, move to the top-left corner, draw a box and then fill it.
 * A card's suit and rank come purely from its 0 to 51 id.
 */
using System;

namespace Startron
{
    class MiniGameDrawUtil
    {
        /// <summary>
        /// Draws 18 spokes, one every 20 degrees offset by angle, plotting each point outward from
        /// distance 1. Degree 0 points up because x uses sine and y uses negative cosine, and y is
        /// halved so the shape is squashed vertically. Points outside the bounds are skipped, and
        /// the right and bottom bounds are exclusive.
        /// </summary>
        public static void DrawRock(short frontColour, short backColour, int x, int y, int radius, char character, int angle, int topBound, int bottomBound, int leftBound, int rightBound)
        {
            int spokeBase = radius / 2;

            for(int degrees = 0; degrees < 360; degrees += 20)
            {
                int spokeLength = radius;
                // Every third spoke (0, 60 and so on up to 300 degrees, six in all) is cut to half
                // length, giving a jagged outline. With radius 5 those six reach 2 cells and the
                // other twelve reach 5.
                if(degrees % 60 == 0)
                {
                    spokeLength = spokeBase;
                }
                for(int distance = 1; distance <= spokeLength; distance++)
                {
                    int drawX = (int)(Math.Sin((angle + degrees) * Constant.ANGLE_TO_RADIAN) * distance);
                    int drawY = (int)(-Math.Cos((angle + degrees) * Constant.ANGLE_TO_RADIAN) * distance * 0.5);
                    if(drawX + x >= leftBound && drawX + x < rightBound && drawY + y >= topBound && drawY + y < bottomBound)
                    {
                        GeneralDrawUtil.DrawCharacter(frontColour, backColour, character, drawX + x, drawY + y);
                    }
                }
            }
            // The loops start at distance 1, so the centre cell is drawn here under the same
            // bounds check.
            if(x >= leftBound && x < rightBound && y >= topBound && y < bottomBound)
            {
                GeneralDrawUtil.DrawCharacter(frontColour, backColour, character, x, y);
            }
        }

        public static void DrawPlayingCardFront(byte card, int x, int y, bool sideways)
        {
            int width;
            int height;

            // Sideways lays the card out 14 wide by 5 high instead of 10 by 7.
            if(sideways)
            {
                width = MiniGameConstant.CARD_HEIGHT * 2;
                height = MiniGameConstant.HALF_CARD_WIDTH;
            }
            else
            {
                width = MiniGameConstant.CARD_WIDTH;
                height = MiniGameConstant.CARD_HEIGHT;
            }

            // Example: an upright card centred at (40, 20) gets its box from (35, 17) to (45, 24).
            x -= width / 2;
            y -= height / 2;

            GeneralDrawUtil.DrawBox(15, x, y, x + width, y + height);

            short colour;
            // card % 13 + 1 gives a rank from 1 to 13: CLUBS_QUEEN (37) gives 12, shown as 'Q'.
            // For rank 10 the first character of "10" is '1', so a separate '0' is drawn below.
            byte value = (byte)(card % (MiniGameConstant.CARDS_IN_DECK / 4) + 1);
            char valueChar = value switch
            {
                1 => 'A',
                11 => 'J',
                12 => 'Q',
                13 => 'K',
                _ => value.ToString()[0],
            };
            char suitChar;
            if(card < MiniGameConstant.DIAMONDS_ACE)
            {
                suitChar = '♥';
                colour = 4;
            }
            else if(card < MiniGameConstant.CLUBS_ACE)
            {
                suitChar = '♦';
                colour = 4;
            }
            else if(card < MiniGameConstant.SPADES_ACE)
            {
                suitChar = '♣';
                colour = 0;
            }
            else
            {
                suitChar = '♠';
                colour = 0;
            }

            // Rank 10 needs two cells, so '1' and '0' sit side by side in each corner. When
            // sideways, the top suit moves one cell further right, to x + 3, and the bottom suit
            // one cell left, to clear the digits.
            if(value == 10)
            {
                if(sideways)
                {
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + 3, y + 1);
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + width - 4, y + height - 2);
                }
                else
                {
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + 1, y + 2);
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + width - 2, y + height - 3);
                }
                GeneralDrawUtil.DrawCharacter(colour, valueChar, x + 1, y + 1);
                GeneralDrawUtil.DrawCharacter(colour, valueChar, x + width - 3, y + height - 2);

                GeneralDrawUtil.DrawCharacter(colour, '0', x + 2, y + 1);
                GeneralDrawUtil.DrawCharacter(colour, '0', x + width - 2, y + height - 2);
            }
            else
            {
                // The suit sits next to its rank on the side toward the centre: above or below it
                // when upright, beside it when sideways.
                if(sideways)
                {
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + 2, y + 1);
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + width - 3, y + height - 2);
                }
                else
                {
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + 1, y + 2);
                    GeneralDrawUtil.DrawCharacter(colour, suitChar, x + width - 2, y + height - 3);
                }
                GeneralDrawUtil.DrawCharacter(colour, valueChar, x + 1, y + 1);
                GeneralDrawUtil.DrawCharacter(colour, valueChar, x + width - 2, y + height - 2);
            }
        }

        public static void DrawPlayingCardBack(int x, int y, bool sideways)
        {
            int width;
            int height;

            if(sideways)
            {
                width = MiniGameConstant.CARD_HEIGHT * 2;
                height = MiniGameConstant.HALF_CARD_WIDTH;
            }
            else
            {
                width = MiniGameConstant.CARD_WIDTH;
                height = MiniGameConstant.CARD_HEIGHT;
            }

            x -= width / 2;
            y -= height / 2;

            GeneralDrawUtil.DrawBox(15, x, y, x + width, y + height);

            // Fills only the inside of the border, marking cells whose x and y share parity, which
            // makes a checkerboard. The test uses screen coordinates, so the pattern's phase
            // depends on where the card is drawn.
            for(int i = x + 1; i < x + width - 1; i++)
            {
                for(int j = y + 1; j < y + height - 1; j++)
                {
                    if(j % 2 == 0)
                    {
                        if(i % 2 == 0)
                        {
                            GeneralDrawUtil.DrawCharacter(1, '▓', i, j);
                        }
                    }
                    else
                    {
                        if(i % 2 == 1)
                        {
                            GeneralDrawUtil.DrawCharacter(1, '▓', i, j);
                        }
                    }
                }
            }
        }
    }
}
