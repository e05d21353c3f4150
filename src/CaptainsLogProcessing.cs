namespace Startron
{
    class CaptainsLogProcessing
    {
        public static void Process(Input input, Beeper beeper)
        {
            if (!GameState.keyLock)
            {
                if (input.upKey && GameState.captainsLogLine > 0)
                {
                    GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                    GameState.captainsLogLine--;
                    GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                } //end up key

                // This runs after the up branch, so up and down pressed together move up and then
                // back, returning to the same line.
                if (input.downKey || input.enterKey)
                {
                    if (GameState.captainsLogLine < 15)
                    {
                        GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                        GameState.captainsLogLine++;
                        GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                    }
                    else
                    {
                        GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
                        GameState.captainsLogLine = 0;
                        GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                    }
                } //end down key
            } //end key lock
        } //end process
    }//end class captainslogprocessing
}//end namespace startron
