using System;
using System.Text;
using System.Threading;
using Startron.Draw;

namespace Startron
{
    /// <summary>
    /// One character cell of the screen buffer; colours are console colour numbers 0 to 15.
    /// </summary>
    struct Cell
    {
        public char Character;
        public short FrontColour;
        public short BackColour;
    }

    /// <summary>
    /// Drawing utility class for the screen buffer: text, boxes, buttons and lines, all clipped at
    /// the screen's edges, and the rendering of the buffer to the terminal
    /// </summary>
    class GeneralDrawUtil
    {
        #region  Fields

        // Shortest time between two rendered frames, since the main loop never sleeps
        private const int FrameMillis = 16;

        // ANSI foreground codes for the console colours 0 to 15; backgrounds add 10
        private static readonly int[] AnsiColours = { 30, 34, 32, 36, 31, 35, 33, 37, 90, 94, 92, 96, 91, 95, 93, 97 };

        // The screen buffer, indexed [x, y]
        public static Cell[,] screen;

        // The frame last written to the terminal, so only changed cells are written again
        private static Cell[,] lastScreen;
        private static long lastRenderTime;

        #endregion

        #region  Frame Methods

        /// <summary>
        /// Creates the screen buffer at the current screen size; the first render then writes every
        /// cell
        /// </summary>
        public static void CreateScreen()
        {
            screen = new Cell[GameState.screenWidth, GameState.screenHeight];
            lastScreen = new Cell[GameState.screenWidth, GameState.screenHeight];
            ClearScreenBuffer();
        }

        /// <summary>
        /// Wipes the buffer to spaces on the wipe colour before a frame is drawn
        /// </summary>
        public static void ClearScreenBuffer()
        {
            for (int x = 0; x < GameState.screenWidth; x++)
            {
                for (int y = 0; y < GameState.screenHeight; y++)
                {
                    screen[x, y].Character = ' ';
                    screen[x, y].FrontColour = 7;
                    screen[x, y].BackColour = GameState.wipeColour;
                }
            }
        }

        /// <summary>
        /// Writes the buffer to the terminal with ANSI sequences: only the cells changed since the
        /// last frame, or the whole screen when the Linux refresh option is on
        /// </summary>
        public static void Render()
        {
            // Cap the frame rate
            long wait = lastRenderTime + FrameMillis - ProgramUtil.GetMillis();
            if (wait > 0)
            {
                Thread.Sleep((int)wait);
            }
            lastRenderTime = ProgramUtil.GetMillis();

            bool all = GameState.refreshLinuxTerminalOnDraw && !ProgramUtil.isWindows;
            StringBuilder output = new StringBuilder();
            if (all)
            {
                output.Append("\u001b[0m\u001b[2J");
            }

            int front = -1, back = -1;
            for (int y = 0; y < GameState.screenHeight; y++)
            {
                // The cursor is moved only where a run of written cells starts
                bool placed = false;
                for (int x = 0; x < GameState.screenWidth; x++)
                {
                    Cell cell = screen[x, y];
                    if (!all && cell.Character == lastScreen[x, y].Character && cell.FrontColour == lastScreen[x, y].FrontColour && cell.BackColour == lastScreen[x, y].BackColour)
                    {
                        placed = false;
                        continue;
                    }

                    if (!placed)
                    {
                        output.Append("\u001b[").Append(y + 1).Append(';').Append(x + 1).Append('H');
                        placed = true;
                    }
                    if (cell.FrontColour != front || cell.BackColour != back)
                    {
                        front = cell.FrontColour;
                        back = cell.BackColour;
                        output.Append("\u001b[").Append(AnsiColours[front & 15]).Append(';').Append(AnsiColours[back & 15] + 10).Append('m');
                    }
                    output.Append(cell.Character);

                    // Symbols such as ‼ ♫ ☼ may show double width in some terminals, so the cursor
                    // is placed again after them
                    if (cell.Character >= '\u2600' || (cell.Character >= '\u2000' && cell.Character < '\u2190'))
                    {
                        placed = false;
                    }
                    lastScreen[x, y] = cell;
                }
            }

            if (output.Length > 0)
            {
                Console.Out.Write(output.ToString());
                Console.Out.Flush();
            }
        }

        #endregion

        #region  Character Methods

        /// <summary>
        /// Draws a character in a colour over the background already in the cell
        /// </summary>
        public static void DrawCharacter(short colour, char character, int x, int y)
        {
            if (x >= 0 && x < GameState.screenWidth && y >= 0 && y < GameState.screenHeight)
            {
                screen[x, y].Character = character;
                screen[x, y].FrontColour = colour;
            }
        }

        /// <summary>
        /// Draws a character with both colours
        /// </summary>
        public static void DrawCharacter(short frontColour, short backColour, char character, int x, int y)
        {
            if (x >= 0 && x < GameState.screenWidth && y >= 0 && y < GameState.screenHeight)
            {
                screen[x, y].Character = character;
                screen[x, y].FrontColour = frontColour;
                screen[x, y].BackColour = backColour;
            }
        }

        /// <summary>
        /// Draws one character of text: white, or black on a light background, and the hot key in
        /// the highlight colour (dark red on a light background)
        /// </summary>
        private static void DrawTextCharacter(char character, int x, int y, bool highlighted)
        {
            if (x >= 0 && x < GameState.screenWidth && y >= 0 && y < GameState.screenHeight)
            {
                bool light = IsLight(screen[x, y].BackColour);
                if (highlighted)
                {
                    DrawCharacter(light ? (short)4 : (short)ColourCore.highlight, character, x, y);
                }
                else
                {
                    DrawCharacter(light ? (short)0 : (short)15, character, x, y);
                }
            }
        }

        /// <summary>
        /// Whether a colour is light enough that black reads better on it than white
        /// </summary>
        private static bool IsLight(short colour)
        {
            return colour == 6 || colour == 7 || colour == 10 || colour == 11 || colour == 14 || colour == 15;
        }

        /// <summary>
        /// Gives the arrow for a direction: 0 up, 1 right, 2 down, 3 left
        /// </summary>
        public static char GetArrow4(byte direction)
        {
            switch (direction)
            {
                case 1: return '→';
                case 2: return '↓';
                case 3: return '←';
                default: return '↑';
            }
        }

        /// <summary>
        /// Gives the arrow for one of twelve 30 degree directions clockwise from south
        /// </summary>
        public static char GetArrow12(byte direction)
        {
            return "↓↙↙←↖↖↑↗↗→↘↘"[direction % 12];
        }

        #endregion

        #region  Text Methods

        /// <summary>
        /// Draws text from x on one row; null draws nothing
        /// </summary>
        public static void DrawText(string text, int x, int y)
        {
            DrawText(text, x, y, '\0');
        }

        /// <summary>
        /// Draws text from x on one row with the first occurrence of the hot key highlighted
        /// </summary>
        public static void DrawText(string text, int x, int y, char highlightedChar)
        {
            if (text == null)
            {
                return;
            }

            int highlight = highlightedChar == '\0' ? -1 : text.IndexOf(highlightedChar.ToString(), StringComparison.OrdinalIgnoreCase);
            for (int i = 0; i < text.Length; i++)
            {
                DrawTextCharacter(text[i], x + i, y, i == highlight);
            }
        }

        /// <summary>
        /// Draws text in a colour over the background already on screen
        /// </summary>
        public static void DrawColouredText(string text, short colour, int x, int y)
        {
            if (text == null)
            {
                return;
            }

            for (int i = 0; i < text.Length; i++)
            {
                DrawCharacter(colour, text[i], x + i, y);
            }
        }

        /// <summary>
        /// Draws text that ends at column x
        /// </summary>
        public static void DrawRightText(string text, int x, int y)
        {
            DrawRightText(text, x, y, '\0');
        }

        /// <summary>
        /// Draws text that ends at column x, with the hot key highlighted
        /// </summary>
        public static void DrawRightText(string text, int x, int y, char highlightedChar)
        {
            if (text == null)
            {
                return;
            }

            DrawText(text, x - text.Length + 1, y, highlightedChar);
        }

        /// <summary>
        /// Draws text centred on column x
        /// </summary>
        public static void DrawCentreText(string text, int x, int y)
        {
            if (text == null)
            {
                return;
            }

            DrawText(text, x - text.Length / 2, y);
        }

        /// <summary>
        /// Draws text split into rows at each &lt;br/&gt;
        /// </summary>
        public static void DrawMultilineText(string text, int x, int y)
        {
            if (text == null)
            {
                return;
            }

            string[] lines = text.Split("<br/>");
            for (int i = 0; i < lines.Length; i++)
            {
                DrawText(lines[i], x, y + i);
            }
        }

        /// <summary>
        /// Scrolls text leftwards through the columns startX up to endX, moving with the marquee
        /// index
        /// </summary>
        public static void DrawMarquee(string text, int startX, int y, int endX)
        {
            if (text == null)
            {
                return;
            }

            // The text is followed by a window's width of spaces before it comes round again
            string loop = text + new string(' ', endX - startX);
            for (int i = 0; i < endX - startX; i++)
            {
                DrawTextCharacter(loop[(GameState.marqueeIndex + i) % loop.Length], startX + i, y, false);
            }
        }

        #endregion

        #region  Box Methods

        /// <summary>
        /// Draws a filled box with a one cell frame; the end coordinates are exclusive. Colour 0
        /// draws no frame and colour 6 has rounded corners
        /// </summary>
        public static void DrawBox(short colour, int startX, int startY, int endX, int endY)
        {
            short frame = IsLight(colour) ? (short)8 : (short)7;
            string corners = colour == (short)BoxStyle.rounded ? "╭╮╰╯" : "┌┐└┘";

            for (int x = startX; x < endX; x++)
            {
                for (int y = startY; y < endY; y++)
                {
                    char character = ' ';
                    if (colour != (short)BoxStyle.black)
                    {
                        bool left = x == startX, right = x == endX - 1, top = y == startY, bottom = y == endY - 1;
                        if (top && left) character = corners[0];
                        else if (top && right) character = corners[1];
                        else if (bottom && left) character = corners[2];
                        else if (bottom && right) character = corners[3];
                        else if (top || bottom) character = '─';
                        else if (left || right) character = '│';
                    }
                    DrawCharacter(frame, colour, character, x, y);
                }
            }
        }

        /// <summary>
        /// Draws a three row button: a box with the text on its middle row, padded on both sides
        /// </summary>
        public static void DrawButton(string text, short colour, int x, int y, int padding = 1, char highlightedChar = '\0')
        {
            DrawBox(colour, x, y, x + text.Length + padding * 2 + 2, y + 3);
            DrawText(text, x + 1 + padding, y + 1, highlightedChar);
        }

        /// <summary>
        /// Draws a button holding several rows of text, split at new lines or &lt;br/&gt;
        /// </summary>
        public static void DrawMultilineButton(string text, short colour, int x, int y, int padding)
        {
            string[] lines = text.Replace("<br/>", "\n").Split('\n');
            int width = 0;
            foreach (string line in lines)
            {
                width = Math.Max(width, line.Length);
            }

            DrawBox(colour, x, y, x + width + padding * 2 + 2, y + lines.Length + 2);
            for (int i = 0; i < lines.Length; i++)
            {
                DrawText(lines[i], x + 1 + padding, y + 1 + i);
            }
        }

        #endregion

        #region  Line Methods

        /// <summary>
        /// Draws a dotted line between two points, both included
        /// </summary>
        public static void DrawLine(short colour, int startX, int startY, int endX, int endY)
        {
            DrawPath(colour, startX, startY, endX, endY, '·');
        }

        /// <summary>
        /// Draws a line for a compass direction: 0 north, 1 east, 2 south, 3 west
        /// </summary>
        public static void DrawLine(short colour, int startX, int startY, int endX, int endY, int direction)
        {
            DrawPath(colour, startX, startY, endX, endY, direction % 2 == 0 ? '│' : '─');
        }

        /// <summary>
        /// Draws a line of solid blocks between two points
        /// </summary>
        public static void DrawThickLine(short colour, int startX, int startY, int endX, int endY)
        {
            DrawPath(colour, startX, startY, endX, endY, '█');
        }

        /// <summary>
        /// Steps from start to end one cell at a time, keeping the background of each cell
        /// </summary>
        private static void DrawPath(short colour, int startX, int startY, int endX, int endY, char character)
        {
            int dx = Math.Abs(endX - startX), dy = -Math.Abs(endY - startY);
            int stepX = startX < endX ? 1 : -1, stepY = startY < endY ? 1 : -1;
            int error = dx + dy;

            while (true)
            {
                DrawCharacter(colour, character, startX, startY);
                if (startX == endX && startY == endY)
                {
                    break;
                }

                int doubled = error * 2;
                if (doubled >= dy)
                {
                    error += dy;
                    startX += stepX;
                }
                if (doubled <= dx)
                {
                    error += dx;
                    startY += stepY;
                }
            }
        }

        #endregion
    }
}
