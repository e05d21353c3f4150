/*
 * Draws the captain's log panel: a box with a title, then sixteen log rows starting at screen row
 * 13, where the row being edited shows the typed text instead of its stored entry.
 */
namespace Startron
{
    class CaptainsLogRendering
    {
        public static void Draw()
        {
            GeneralDrawUtil.DrawBox(8, 1, 10, 51, 30);
            GeneralDrawUtil.DrawText(GameState.text.GetText("captainsLog"), 2, 11);

            for (short i = 0; i < 16; i++)
            {
                if (i == GameState.captainsLogLine)
                {
                    GeneralDrawUtil.DrawText(GameState.typedString, 2, 13 + i);
                }
                else
                {
                    GeneralDrawUtil.DrawText(GameState.captainsLog[i], 2, 13 + i);
                }
            }

            // While flash is on, a cursor block sits just past the typed text, so toggling flash
            // makes it blink.
            if (GameState.flash)
            {
                GeneralDrawUtil.DrawCharacter(15, '▌', 2 + GameState.typedString.Length, 13 + GameState.captainsLogLine);
            }
        }
    }
}
