/*
 * Handles keys in engineering: moving to other locations, toggling transmissions, repairing the
 * selected damage, cycling the damage selection and spending inventory items on petroop and
 * maxPetroop. Keys are checked in a fixed else-if order, so only the first pressed key in that
 * order acts on a call. Nothing happens while the captain's log is open or keys are locked. When
 * buildUnlimited is set, repairs and upgrades skip both the resource check and the deduction.
 */
namespace Startron
{
    class EngineeringProcessing
    {
        public static void Process(Input input, Beeper beeper)
        {
            if (GameState.captainsLogOpen || GameState.keyLock)
            {
                return;
            }

            if (input.bKey)
            {
                GameUtil.Transition(GameState.location, Constant.BRIDGE);
            }
            else if (input.cKey)
            {
                GameUtil.Transition(GameState.location, Constant.CARGO_BAY);
            }
            else if (input.vKey || input.eKey)
            {
                GameUtil.Transition(GameState.location, Constant.OVERVIEW);
            }
            else if (input.rKey)
            {
                // The warning is shown, but the toggle still happens.
                if (GameUtil.SystemHasBlackHole(GameState.systems[GameState.inSystem]))
                {
                    GameUtil.SetWarning(GameState.text.GetText("blackHoleInterference"));
                }

                GameState.transmissionsOpen = !GameState.transmissionsOpen;
            }
            else if (input.pKey)
            {
                // The repair recipe is found by matching its tile against the selected damage;
                // each resources row holds an item id and the amount needed.
                foreach (BuildTemplate repair in Constant.REPAIR_MENU)
                {
                    if (repair.tile == GameState.damages[GameState.damageChoice])
                    {
                        bool canFulfil = true;

                        // Every row is checked before anything is taken, so a repair never
                        // consumes part of its cost and then fails.
                        for (int j = 0; j < repair.resources.GetLength(0); j++)
                        {
                            if (InventoryUtil.GetAmount(GameState.inventory, repair.resources[j, 0]) < repair.resources[j, 1])
                            {
                                canFulfil = false;
                            }
                        }

                        // A shortfall leaves the damage in place with no sound or warning.
                        if ((!canFulfil) && (!GameState.buildUnlimited))
                        {
                            break;
                        }

                        beeper.Beep(392, 50);
                        AttributeUtil.Remove(GameState.damages, GameState.damages[GameState.damageChoice]);

                        // In unlimited mode the damage is removed without deducting anything.
                        if (GameState.buildUnlimited)
                        {
                            break;
                        }

                        for (int j = 0; j < repair.resources.GetLength(0); j++)
                        {
                            InventoryUtil.Take(GameState.inventory, repair.resources[j, 0], repair.resources[j, 1]);
                        }

                        break;
                    }
                }
            }
            else if (input.upKey)
            {
                // The selection wraps over four slots, 0 to 3: up from 0 goes to 3, and down from
                // 3 goes to 0.
                if (GameState.damageChoice <= 0)
                {
                    GameState.damageChoice = 3;
                }
                else
                {
                    GameState.damageChoice--;
                }
            }
            else if (input.downKey)
            {
                if (GameState.damageChoice >= 3)
                {
                    GameState.damageChoice = 0;
                }
                else
                {
                    GameState.damageChoice++;
                }
            }
            else if (input.uKey)
            {
                // maxPetroop stops at 15; at the cap the key does nothing, not even a beep.
                if (GameState.maxPetroop < 15)
                {
                    // Each upgrade costs 10 of item 144 and raises the cap by one.
                    if ((InventoryUtil.GetAmount(GameState.inventory, 144) >= 10) || (GameState.buildUnlimited))
                    {
                        beeper.Beep(392, 50);

                        if (!GameState.buildUnlimited)
                        {
                            InventoryUtil.Take(GameState.inventory, 144, 10);
                        }

                        GameState.maxPetroop++;

                        GameUtil.SetMessage(GameState.text.GetText("petroopUpgradeSuccess"));
                    }
                    else
                    {
                        beeper.Beep(Constant.ARP_FAIL, 50);

                        GameUtil.SetWarning(GameState.text.GetText("petroopUpgradeWarning"));
                    }
                }
            }
            else if (input.fKey)
            {
                // petroop can rise only up to maxPetroop, and each step costs 10 of item 138; at
                // the cap the key is ignored silently.
                if (GameState.petroop < GameState.maxPetroop)
                {
                    if ((InventoryUtil.GetAmount(GameState.inventory, 138) >= 10) || (GameState.buildUnlimited))
                    {
                        beeper.Beep(392, 50);

                        if (!GameState.buildUnlimited)
                        {
                            InventoryUtil.Take(GameState.inventory, 138, 10);
                        }

                        GameState.petroop++;

                        GameUtil.SetMessage(GameState.text.GetText("fuelConvertSuccess"));
                    }
                    else
                    {
                        beeper.Beep(Constant.ARP_FAIL, 50);

                        GameUtil.SetWarning(GameState.text.GetText("fuelConvertWarning"));
                    }
                }
            }
        }
    }
}
