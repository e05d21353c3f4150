using Xunit;

// The game keeps its state in static classes, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Startron.Tests
{
    /// <summary> Reads the screen buffer back as text </summary>
    static class ScreenText
    {
        /// <summary> The characters of one screen row </summary>
        public static string Row(int y)
        {
            char[] row = new char[GameState.screenWidth];
            for (int x = 0; x < row.Length; x++)
            {
                row[x] = GeneralDrawUtil.screen[x, y].Character;
            }
            return new string(row);
        }
    }
}
