/*
 * Runs one frame of the star map: direction keys jump the selected system to a linked one,
 * spending petroop, and i enters the system. A 100 ms timer then walks the ship one cell at a time
 * toward the selected system's map position. A 50 ms timer advances the shared cosmos clock and
 * galaxy rotation. Jumps change GameState.inSystem at once, but GameState.systemAvailable stays
 * false until the walk reaches the new system. Until then, further jumps and entering are blocked.
 */
using System;

namespace Startron
{
    class CosmosProcessing
    {
        /// <summary>
        /// Movement passes left to skip. Zero or less means the next 100 ms pass moves the ship.
        /// </summary>
        private static int moveTicks = 0;
        
        /// <summary>
        /// Each timestamp gates its own step: 100 ms for the ship walk and 50 ms for the cosmos
        /// clock.
        /// </summary>
        private static long lastMovementUpdate;
        private static long lastCosmosUpdate;
        
        private static readonly Random random;

        static CosmosProcessing()
        {
            random = new Random();
        }
        
        public static void Process(Input input, Beeper beeper)
        {
            // Read before the keys are handled, because a jump below changes GameState.inSystem.
            System system = GameUtil.GetCurrentSystem();
            
            // The else-if chain handles at most one direction per call, in the order up, down,
            // left, right. Every direction needs the ship to be sitting on the current system.
            if (GameState.perspective == Constant.OVERVIEW && !GameState.captainsLogOpen)
            {
                if (input.upKey && GameState.systemAvailable)
                {
                    // The jump target is the system index held in this field. A value of -1 or
                    // below gets only the fail beep.
                    if (system.n > -1)
                    {
                        if (GameState.petroop > 0)
                        {
                            beeper.Beep(Constant.ARP_TRANSITION, 50);

                            // The new index takes effect at once, while the ship is still at the
                            // old map position. Clearing systemAvailable blocks another jump until
                            // the walk arrives.
                            GameState.inSystem = system.n;
                            GameState.systemAvailable = false;
                            UsePetroop();
                        }
                        else
                        {
                            GameUtil.SetWarning(GameState.text.GetText("petroopEmpty"));
                            beeper.Beep(Constant.ARP_FAIL, 50);
                        }
                    }
                    else
                    {
                        beeper.Beep(Constant.ARP_FAIL, 50);
                    }
                }
                else if (input.downKey && GameState.systemAvailable)
                {
                    if (system.s > -1)
                    {
                        if (GameState.petroop > 0)
                        {
                            beeper.Beep(Constant.ARP_TRANSITION, 50);
                    
                            GameState.inSystem = system.s;
                            GameState.systemAvailable = false;
                            UsePetroop();
                        }
                        else
                        {
                            GameUtil.SetWarning(GameState.text.GetText("petroopEmpty"));
                            beeper.Beep(Constant.ARP_FAIL, 50);
                        }
                    }
                    else
                    {
                        beeper.Beep(Constant.ARP_FAIL, 50);
                    }
                }
                else if (input.leftKey && GameState.systemAvailable)
                {
                    if (system.w > -1)
                    {
                        if (GameState.petroop > 0)
                        {
                            beeper.Beep(Constant.ARP_TRANSITION, 50);
                    
                            GameState.inSystem = system.w;
                            GameState.systemAvailable = false;
                            UsePetroop();
                        }
                        else
                        {
                            GameUtil.SetWarning(GameState.text.GetText("petroopEmpty"));
                            beeper.Beep(Constant.ARP_FAIL, 50);
                        }
                    }
                    else
                    {
                        beeper.Beep(Constant.ARP_FAIL, 50);
                    }
                }
                else if (input.rightKey && GameState.systemAvailable)
                {
                    if (system.e > -1)
                    {
                        if (GameState.petroop > 0)
                        {
                            beeper.Beep(Constant.ARP_TRANSITION, 50);
                    
                            GameState.inSystem = system.e;
                            GameState.systemAvailable = false;
                            UsePetroop();
                        }
                        else
                        {
                            GameUtil.SetWarning(GameState.text.GetText("petroopEmpty"));
                            beeper.Beep(Constant.ARP_FAIL, 50);
                        }
                    }
                    else
                    {
                        beeper.Beep(Constant.ARP_FAIL, 50);
                    }
                }
            }

            // Fetched again so that entering uses the system just jumped to in this same call.
            system = GameUtil.GetCurrentSystem();
            
            if (GameState.perspective == Constant.OVERVIEW && !GameState.keyLock)
            {
                if (input.iKey && GameState.systemAvailable)
                {
                    beeper.Beep(Constant.ARP_ENTER, 50);
    
                    // Entering starts with no targeted or visited body, normal zoom and no
                    // wormhole jump pending.
                    SpaceDrawUtil.ClearCircleBuffer();
                    
                    GameState.targetEntity = -1;
                    GameState.inEntity = -1;
                    GameUtil.Transition(Constant.LOCATION_SYSTEM, GameState.perspective);
                    GameState.centreScale = 1.0f;
                    GameState.wormHoleTargetSystem = -1;
    
                    // Picks one of eight angles, 0, 45, up to 315, and places the ship 32 units
                    // out from the centre along that angle.
                    int angle = random.Next(8) * 45;
                    GameState.systemPosX = (int) (32 * Math.Sin(((angle) * Constant.ANGLE_TO_RADIAN)));
                    GameState.systemPosY = (int) (32 * Math.Cos(((angle) * Constant.ANGLE_TO_RADIAN)));
    
                    if (!system.visited)
                    {
                        if (GameState.inSystem == GameState.lintorianSystem)
                        {
                            GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.inSystem, GameState.text.GetText("lintorianWelcome"));
                        }
                        
                        if (GameState.inSystem == GameState.beeboopSystem)
                        {
                            GameUtil.SendTransmission(Constant.EVENT_BEEBOOP_GUIDE, GameState.inSystem, GameState.text.GetText("beeboopWelcome"));
                        }

                        // Counted on the first entry only, so this is a count of distinct systems.
                        GameState.visitedSystems++;

                        // Uses equality, so the headline is set once, on the first entry that
                        // brings the count to exactly 64.
                        if (GameState.visitedSystems == 64)
                        {
                            GameState.headline = GameState.text.GetText("eventGrogReveal");
                        }
                    }
                
                    system.visited = true;
                }
                else if (input.fKey && GameState.systemAvailable)
                {
                    beeper.Beep(Constant.ARP_ENTER, 50);
                    // Flags cycle through 0 to FLAG_NUM inclusive, then wrap to 0.
                    system.flag++;
    
                    if (system.flag > Constant.FLAG_NUM)
                    {
                        system.flag = 0;
                    }
                }
            }

            long millis = ProgramUtil.GetMillis();
            
            if (millis >= lastMovementUpdate + 100)
            {
                // With no systems there is nothing to walk toward, so entering and jumping stay
                // blocked.
                if (GameState.systems.Length != 0)
                {
                    if (moveTicks <= 0)
                    {
                        int distanceX = Math.Abs(GameState.cosmosPosX - system.x);
                        int distanceY = Math.Abs(GameState.cosmosPosY - system.y);

                        // Steps one cell along the axis with the larger gap, and ties go to the Y
                        // axis. From (0,0) toward (3,3): the tie gives a Y step to (0,1), then X
                        // leads 3 to 2, so the path alternates in a staircase.
                        if (distanceX > distanceY)
                        {
                            if (GameState.cosmosPosX < system.x)
                            {
                                GameState.cosmosPosX++;
                                GameState.shipDirection = Constant.DIRECTION_EAST;
                            }
                            else if (GameState.cosmosPosX > system.x)
                            {
                                GameState.cosmosPosX--;
                                GameState.shipDirection = Constant.DIRECTION_WEST;
                            }
                        }
                        else
                        {
                            if (GameState.cosmosPosY < system.y)
                            {
                                GameState.cosmosPosY++;
                                GameState.shipDirection = Constant.DIRECTION_SOUTH;
                            }
                            else if (GameState.cosmosPosY > system.y)
                            {
                                GameState.cosmosPosY--;
                                GameState.shipDirection = Constant.DIRECTION_NORTH;
                            }
                        }

                        // With this damage, a step is followed by three skipped passes (3, 2, 1,
                        // then 0). The ship then moves once every 400 ms instead of every 100 ms.
                        if (AttributeUtil.Contains(GameState.damages, Constant.DAMAGE_COSMOS_MOVEMENT_SPEED))
                        {
                            moveTicks = 3;
                        }
                    }
                    else
                    {
                        moveTicks--;
                    }
                    
                    // True only on an exact match of both coordinates. Nothing is usable mid-walk.
                    GameState.systemAvailable = GameState.cosmosPosX == system.x && GameState.cosmosPosY == system.y;
                }
                else
                {
                    GameState.systemAvailable = false;
                }

                lastMovementUpdate = millis;
            }

            if (millis >= lastCosmosUpdate + 50)
            {
                // When the countdown reaches 0, it reloads to COSMOS_UPDATE_RATE and is
                // decremented straight after. One clock tick therefore happens every
                // COSMOS_UPDATE_RATE passes, which is COSMOS_UPDATE_RATE × 50 ms.
                if (GameState.cosmosTick == 0)
                {
                    GameState.cosmosTick = Constant.COSMOS_UPDATE_RATE;
                    GameUtil.CheckForDamage();
                    GameState.cosmosClock++;

                    // The galaxy turns 0.1 per clock tick, and the wrap keeps the angle between 0
                    // and 360.
                    GameState.galaxyAngle += -0.1f;
                    if (GameState.galaxyAngle > 360)
                    {
                        GameState.galaxyAngle -= 360;
                    }

                    if (GameState.galaxyAngle < 0)
                    {
                        GameState.galaxyAngle += 360;
                    }
                    
                }

                GameState.cosmosTick--;
                lastCosmosUpdate = millis;
            }
        }

        /// <summary>
        /// Called only after a successful jump, when petroop was above 0. The warning uses
        /// equality, so it shows once, on the jump that lands exactly on the warning level.
        /// </summary>
        private static void UsePetroop()
        {
            GameState.petroop--;

            if (GameState.petroop == Constant.PETROOP_WARNING_LEVEL)
            {
                GameUtil.SetWarning(GameState.text.GetText("lowPetroop"));
            }
        }
    }
}
