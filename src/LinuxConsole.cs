using System;
using System.Text;

namespace Startron
{
    /// <summary>
    /// Sets up and restores a Linux terminal with ANSI sequences
    /// </summary>
    class LinuxConsole
    {
        /// <summary>
        /// Throws when the terminal has fewer rows than the game, unless the game is already
        /// squished; otherwise switches to a clear alternate screen with the cursor hidden and line
        /// wrapping off, so writing the bottom right cell never scrolls
        /// </summary>
        public static void SetupConsole(int width, int height)
        {
            if (!GameState.squished && Console.WindowHeight < height)
            {
                throw new InvalidOperationException("The terminal needs " + width + " by " + height + " characters.");
            }

            Console.OutputEncoding = Encoding.UTF8;
            Console.Out.Write("\u001b[?1049h\u001b[?25l\u001b[?7l\u001b[0m\u001b[2J");
            Console.Out.Flush();
        }

        /// <summary>
        /// Clears the screen and restores the cursor, line wrapping and the terminal's own screen
        /// </summary>
        public static void End()
        {
            Console.Out.Write("\u001b[0m\u001b[2J\u001b[H\u001b[?7h\u001b[?25h\u001b[?1049l");
            Console.Out.Flush();
        }
    }
}
