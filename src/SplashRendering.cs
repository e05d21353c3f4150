/*
 * Draws the splash credits card: a 16-by-5 box centred on midScreenY that follows position2 until
 * it reaches screen centre, then follows position1 while that stays right of centre.
 */
namespace Startron {
    class SplashRendering {
        public static void Draw() {
            short xpos;

            // Once position2 reaches centre, position1 drives x; if position1 is at or left of
            // centre, the card stays centred.
            if (GameState.creditsSplashPosition2 == GameState.midScreenX) {
                if (GameState.creditsSplashPosition1 > GameState.midScreenX) {
                    xpos = GameState.creditsSplashPosition1;
                } else {
                    xpos = GameState.midScreenX;
                }
            } else {
                xpos = GameState.creditsSplashPosition2;
            }
            // Spans xpos - 7 to xpos + 8 and two rows above and below midScreenY, with the two
            // credit lines on the middle rows.
            GeneralDrawUtil.DrawBox(9, xpos - 7, GameState.midScreenY - 2, xpos + 8, GameState.midScreenY + 2);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits1"), xpos, GameState.midScreenY - 1);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits2"), xpos, GameState.midScreenY);
        }
    }
}
