/*
 * Starts the game: detects the platform, loads settings and config, sizes the console, and starts
 * the input and beeper tasks. It then runs a process, clear, draw and render loop until
 * GameState.mode becomes 0. Afterwards the Linux console is ended, beeper.running is cleared and
 * the process exits.
 */
using System;
using System.Threading.Tasks;

using System.Runtime.InteropServices;

namespace Startron
{
    class Program
    {
        private const short
            CONSOLE_WIDTH = 120,
            CONSOLE_HEIGHT = 60,
            CONSOLE_SQUISHED_HEIGHT = 50;

        static Input input;
        static Beeper beeper;
        static Game game;

        static Task inputThread;
        static Task beepThread;

        static void Main(string[] arguments)
        {
            ProgramUtil.isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

            // Defaults are reset before the config is read, so config values such as squished or
            // the window position override them and are in place when the console is sized.
            InitialisationUtil.ResetSettings();

            ReadUtil.LoadConfig();

            // With this set, Ctrl+C arrives as a key press instead of ending the process.
            Console.TreatControlCAsInput = true;

            if (ProgramUtil.isWindows)
            {
                SetupWindows();
            }
            else
            {
                SetupLinux();
            }

            input = new Input();
            // The lambda reads GameState.mode when the task starts running, not on each later
            // change.
            inputThread = new Task(() => { input.Update(GameState.mode); });
            inputThread.Start();

            beeper = new Beeper();
            beepThread = new Task(() => { beeper.Update(); });
            beepThread.Start();

            GeneralDrawUtil.CreateScreen();

            // Each pass handles input first, then redraws the whole frame into a cleared buffer
            // before showing it.
            while (GameState.mode != 0)
            {
                game.Process(input, beeper);

                GeneralDrawUtil.ClearScreenBuffer();
                game.Draw();
                GeneralDrawUtil.Render();
            }

            if (!ProgramUtil.isWindows)
            {
                LinuxConsole.End();
            }

            beeper.running = false;

            // Exiting the process also ends the background input and beeper tasks.
            Environment.Exit(0);
        }

        /// <summary>
        /// Tries the console at 120 by 60. If either the console setup or the Game constructor
        /// throws, squished is set and one retry is made at 120 by 50. A second failure is not
        /// caught and propagates out of Main.
        /// </summary>
        private static void SetupWindows()
        {
            try
            {
                WindowsConsole.SetupConsole(
                    GameState.text.GetText("title"),
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT,
                    GameState.windowX,
                    GameState.windowY);
                game = new Game(
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT);
            }
            catch (Exception)
            {
                GameState.squished = true;

                WindowsConsole.SetupConsole(
                    GameState.text.GetText("title"),
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT,
                    GameState.windowX,
                    GameState.windowY);
                game = new Game(
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT);
            }
        }

        /// <summary>
        /// Uses the same fallback from 60 rows to 50 as on Windows, but passes no title or window
        /// position.
        /// </summary>
        private static void SetupLinux()
        {
            try
            {
                LinuxConsole.SetupConsole(
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT);
                game = new Game(
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT);
            }
            catch (Exception)
            {
                GameState.squished = true;

                LinuxConsole.SetupConsole(
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT);
                game = new Game(
                    CONSOLE_WIDTH,
                    GameState.squished ? CONSOLE_SQUISHED_HEIGHT : CONSOLE_HEIGHT);
            }
        }
    }
}
