/*
 * Handles keys on the overview screen: moving to the bridge, cargo bay or engineering, and
 * toggling the transmissions panel. Nothing happens while the log is open or keys are locked.
 */
namespace Startron
{
    class OverviewProcessing
    {
        public static void Process(Input input, Beeper beeper)
        {
            if (GameState.keyLock || GameState.captainsLogOpen)
            {
                return;
            }

            if (input.bKey)
            {
                // Going to the bridge resets both chat panels to six empty lines and lowers the
                // shields before the transition.
                GameState.leftBridgeChat = new string[6];
                GameState.rightBridgeChat = new string[6];
                GameState.shields = false;
                GameUtil.Transition(GameState.location, Constant.BRIDGE);
            }
            else if (input.cKey)
            {
                GameUtil.Transition(GameState.location, Constant.CARGO_BAY);
            }
            else if (input.eKey)
            {
                GameUtil.Transition(GameState.location, Constant.ENGINEERING);
            }
            else if (input.rKey)
            {
                if (GameUtil.SystemHasBlackHole(GameState.systems[GameState.inSystem]))
                {
                    GameUtil.SetWarning(GameState.text.GetText("blackHoleInterference"));
                }

                GameState.transmissionsOpen = !GameState.transmissionsOpen;
            }
        }
    }
}
