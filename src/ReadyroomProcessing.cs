/*
 * Handles keys in the ready room: moving to other locations, toggling transmissions and paging
 * through collectibles. Only the first pressed key in the else-if order acts, and nothing happens
 * while the log is open or keys are locked.
 */
namespace Startron
{
    class ReadyroomProcessing
    {
        public static void Process(Input input, Beeper beeper)
        {
            if (GameState.captainsLogOpen || GameState.keyLock)
            {
                return;
            }

            if (input.cKey)
            {
                GameUtil.Transition(GameState.location, Constant.CARGO_BAY);
            }
            else if (input.eKey)
            {
                GameUtil.Transition(GameState.location, Constant.ENGINEERING);
            }
            else if (input.vKey)
            {
                GameUtil.Transition(GameState.location, Constant.OVERVIEW);
            }
            else if (input.bKey || input.aKey)
            {
                GameUtil.Transition(GameState.location, Constant.BRIDGE);
            }
            else if (input.rKey)
            {
                if (GameUtil.SystemHasBlackHole(GameState.systems[GameState.inSystem]))
                {
                    GameUtil.SetWarning(GameState.text.GetText("blackHoleInterference"));
                }

                GameState.transmissionsOpen = !GameState.transmissionsOpen;
            }
            else if (input.leftKey)
            {
                // lookingAtCollectible is clamped to 0 through 15 rather than wrapped, so left at
                // 0 and right at 15 do nothing.
                if (GameState.lookingAtCollectible > 0)
                {
                    GameState.lookingAtCollectible--;
                }
            }
            else if (input.rightKey)
            {
                if (GameState.lookingAtCollectible < 15)
                {
                    GameState.lookingAtCollectible++;
                }
            }
        }
    }
}
