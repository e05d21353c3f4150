/*
 * Advances the intro slideshow every 100 ms until the slides run out, then switches to the menu. A
 * key lock switches to the menu at once.
 */
namespace Startron
{
    class IntroProcessing
    {
        private static short frameCount;
        
        private static long lastMoveTime;

        public static void Process(Input input, Beeper beeper)
        {
            if (GameState.keyLock)
            {
                GameState.mode = Constant.MODE_MENU;
            }
            
            long millis = ProgramUtil.GetMillis();
            
            if (millis >= lastMoveTime + 100)
            {
                frameCount++;
                GameState.introFrame++;

                if (GameState.introSlide >= Resource.introSlides.Length)
                {
                    GameState.mode = Constant.MODE_MENU;
                }
                else if (frameCount > Resource.introSlides[GameState.introSlide].displayFor)
                {
                    frameCount = 0;
                    GameState.introSlide++;
                }
                
                lastMoveTime = millis;
            }
        }
    }
}
