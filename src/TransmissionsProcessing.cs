/*
 * Handles browsing transmissions. While any exist, the newest one is marked seen on every call.
 * Minus and plus step the viewed index with wrap-around and set transmissionStaticUpdate to 500
 * milliseconds ahead.
 */
namespace Startron
{
    class TransmissionsProcessing
    {
        public static void Process(Input input, Beeper beeper)
        {
            if (GameState.GetLastTransmission() != null)
            {
                GameState.GetLastTransmission().seen = true;

                if (input.minusKey)
                {
                    if (GameState.viewingTransmission > 0)
                    {
                        GameState.viewingTransmission--;
                    }
                    else
                    {
                        GameState.viewingTransmission = GameState.transmissions.Count - 1;
                    }

                    GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500;
                }
                else if (input.plusKey)
                {
                    // With three transmissions, plus at index 2 returns to 0, and minus at 0 goes
                    // to 2.
                    if (GameState.viewingTransmission < GameState.transmissions.Count - 1)
                    {
                        GameState.viewingTransmission++;
                    }
                    else
                    {
                        GameState.viewingTransmission = 0;
                    }

                    GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500;
                }
            }
        }
    }
}
