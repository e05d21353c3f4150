using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Startron
{
    /// <summary>
    /// Sets up the Windows console through the console API; only used on Windows
    /// </summary>
    class WindowsConsole
    {
        private const int STD_OUTPUT_HANDLE = -11;
        private const uint ENABLE_VIRTUAL_TERMINAL_PROCESSING = 0x0004;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOZORDER = 0x0004;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetStdHandle(int handle);

        [DllImport("kernel32.dll")]
        private static extern bool GetConsoleMode(IntPtr handle, out uint mode);

        [DllImport("kernel32.dll")]
        private static extern bool SetConsoleMode(IntPtr handle, uint mode);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr window, IntPtr insertAfter, int x, int y, int width, int height, uint flags);

        /// <summary>
        /// Titles, sizes and places the console window and turns on ANSI sequences for Render; the
        /// sizing throws when the display cannot hold the window, so Program falls back to squished
        /// </summary>
        public static void SetupConsole(string title, int width, int height, int x, int y)
        {
            Console.Title = title;
            Console.OutputEncoding = Encoding.UTF8;
            Console.CursorVisible = false;

            // The window is shrunk first, since it may never be larger than the buffer
            Console.SetWindowSize(1, 1);
            Console.SetBufferSize(width, height);
            Console.SetWindowSize(width, height);

            SetWindowPos(GetConsoleWindow(), IntPtr.Zero, x, y, 0, 0, SWP_NOSIZE | SWP_NOZORDER);

            IntPtr output = GetStdHandle(STD_OUTPUT_HANDLE);
            GetConsoleMode(output, out uint mode);
            SetConsoleMode(output, mode | ENABLE_VIRTUAL_TERMINAL_PROCESSING);

            Console.Clear();
        }
    }
}
