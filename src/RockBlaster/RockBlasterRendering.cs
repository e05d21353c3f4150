/*
 * Draws one frame of Rock Blaster from the state RockBlasterProcessing holds, reading its bounds
 * afresh on each call so the layout follows the screen centre. The frame and black play area are
 * drawn first, then active rocks, active shots, and either the ship or the title texts, depending
 * on mode. A side panel to the right of the frame shows the title, both scores and the keys.
 */
using Startron.Draw;

namespace Startron.RockBlaster
{
    /// <summary>
    /// Draws Rock Blaster: the play area with its rocks, shots and ship, and a panel with the
    /// score, the high score and the keys.
    /// </summary>
    class RockBlasterRendering
    {
        public static void Draw()
        {
            int left = RockBlasterProcessing.Left();
            int right = RockBlasterProcessing.Right();
            int top = RockBlasterProcessing.Top();
            int bottom = RockBlasterProcessing.Bottom();

            // The frame, then a black play area inside it
            GeneralDrawUtil.DrawBox((short)BoxStyle.blue, left - 1, top - 1, right + 1, bottom + 1);
            GeneralDrawUtil.DrawBox(Constant.BLACK, left, top, right, bottom);

            for (int i = 0; i < RockBlasterProcessing.MAX_ROCKS; i++)
            {
                if (RockBlasterProcessing.rockActive[i])
                {
                    // Positions are cut to whole cells with the same casts Tick uses for hits, so
                    // a rock is drawn where it is tested; the play bounds are passed along with
                    // it.
                    MiniGameDrawUtil.DrawRock(7, 0, (int)RockBlasterProcessing.rockX[i], (int)RockBlasterProcessing.rockY[i], RockBlasterProcessing.rockRadius[i], '#', RockBlasterProcessing.rockAngle[i], top, bottom, left, right);
                }
            }

            for (int i = 0; i < RockBlasterProcessing.MAX_BULLETS; i++)
            {
                if (RockBlasterProcessing.bulletActive[i])
                {
                    GeneralDrawUtil.DrawCharacter(14, 0, '|', RockBlasterProcessing.bulletX[i], RockBlasterProcessing.bulletY[i]);
                }
            }

            // The ship shows only in play; in mode 0 the centred texts take its place, with game
            // over once Start has set played, and the title before that.
            if (RockBlasterProcessing.mode == 1)
            {
                GeneralDrawUtil.DrawCharacter(11, 0, '▲', RockBlasterProcessing.shipX, RockBlasterProcessing.ShipY());
            }
            else
            {
                // Title, or game over after a game
                GeneralDrawUtil.DrawCentreText(GameState.text.GetText(RockBlasterProcessing.played ? "gameOver" : "rockBlasterTitle"), GameState.midScreenX, GameState.midScreenY - 2);

                // EndGame sets newHighScore and Start clears it, so this line shows only after the
                // last game beat the record.
                if (RockBlasterProcessing.newHighScore)
                {
                    GeneralDrawUtil.DrawCentreText(GameState.text.GetText("newHighScore"), GameState.midScreenX, GameState.midScreenY);
                }

                GeneralDrawUtil.DrawCentreText(GameState.text.GetText("rockBlasterStart"), GameState.midScreenX, GameState.midScreenY + 2);
            }

            // Side panel
            int panelX = right + 2;

            // The panel starts two cells right of the play area's exclusive right bound, beside
            // the frame.
            GeneralDrawUtil.DrawBox((short)BoxStyle.blue, panelX, top - 1, panelX + 24, top + 11);
            GeneralDrawUtil.DrawText(GameState.text.GetText("rockBlasterTitle"), panelX + 2, top + 1);
            GeneralDrawUtil.DrawText(GameState.text.GetText("score") + RockBlasterProcessing.score, panelX + 2, top + 3);
            GeneralDrawUtil.DrawText(GameState.text.GetText("highScore") + GameState.rockBlasterHighScore, panelX + 2, top + 4);
            GeneralDrawUtil.DrawText(GameState.text.GetText("rockBlasterKeys"), panelX + 2, top + 6);

            if (RockBlasterProcessing.mode == 0)
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("rockBlasterStart"), panelX + 2, top + 7, 'p');
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText("leave"), panelX + 2, top + 8, 'l');
        }
    }
}
