/*
 * Runs station input on each call. It works out whether the station is a pirate port, lets the r
 * key toggle transmissions, then hands control to the handler for the current room. The promenade
 * turns a camera around the room and enters a room only when the camera already faces that room's
 * angle sector; otherwise it makes that sector a target the camera turns toward in steps. Rooms
 * leave by setting room to Constant.OUTSIDE, and the shops share one menu handler driven by
 * GameState.currentMenu and menuChoice.
 */
using System;

namespace Startron
{
    class StationProcessing
    {
        /// <summary>
        /// Process sets this on every call before any handler runs, so the promenade and database
        /// handlers always see the value for the current system.
        /// </summary>
        private static bool isPiratePort;
        /// <summary>
        /// Time of the last camera turn step, used to space steps 50 milliseconds apart.
        /// </summary>
        private static long lastMoveTime;
        private static readonly global::System.Random random = new global::System.Random();

        public static void Process(Input input, Beeper beeper)
        {
            System inSystem = GameUtil.GetCurrentSystem();
            Entity inEntity = GameUtil.GetCurrentEntity(inSystem);

            isPiratePort = false;

            // A pirate port needs at least one neighbour link of -1 or lower and a system type of
            // 1, 3 or 7.
            if (((inSystem.n <= -1) || (inSystem.s <= -1) || (inSystem.e <= -1) || (inSystem.w <= -1))
                && ((inSystem.type == 1)
                    || (inSystem.type == 3)
                    || (inSystem.type == 7)))
            {
                isPiratePort = true;
            }

            // Unlike the room handlers, this toggle is not blocked by an open captain's log.
            if (input.rKey)
            {
                if (GameUtil.SystemHasBlackHole(GameState.systems[GameState.inSystem]))
                {
                    GameUtil.SetWarning(GameState.text.GetText("blackHoleInterference"));
                }

                GameState.transmissionsOpen = !GameState.transmissionsOpen;
            }

            // Rooms 0, 1, 3, 4, 6, 7, 8 and 9 have their own handlers; any other value, such as 2
            // or 5, is treated as the promenade.
            switch (GameState.room)
            {
                case 0:
                    HandleDatabase(input);
                    break;
                case 1:
                    HandleBar(input, inEntity);
                    break;
                case 3:
                    HandlePartsShop(input, inEntity);
                    break;
                case 4:
                    HandleAddonShop(input);
                    break;
                case 6:
                    HandleScrapYard(input, inEntity);
                    break;
                case 7:
                    // In both minigames the l key returns to the bar, room 1, with the menu
                    // selection reset.
                    RockBlaster.RockBlasterProcessing.Process(input);

                    if (input.lKey)
                    {
                        GameState.menuChoice = 0;
                        GameState.room = 1;
                    }

                    break;
                case 8:
                    HandlePirateShop(input, inEntity);
                    break;
                case 9:
                    Spacejack.SpacejackProcessing.Process(input);

                    if (input.lKey)
                    {
                        GameState.menuChoice = 0;
                        GameState.room = 1;
                    }

                    break;
                default:
                    HandlePromenade(input, inEntity);
                    break;
            }
        }

        /// <summary>
        /// Keys here are separate ifs, not an else-if chain, so several can act in one call. Each
        /// room key checks cam3DAY against that room's sector. Inside the sector, the room is
        /// entered and the turn target is cleared to -1; outside it, the sector becomes the target
        /// for the turn step below.
        /// </summary>
        private static void HandlePromenade(Input input, Entity inEntity)
        {
            if (!GameState.captainsLogOpen)
            {
                if (input.upKey)
                {
                    // Up and down nudge the angle by half a degree per call.
                    GameState.cam3DAY += 0.5;
                }

                if (input.downKey)
                {
                    GameState.cam3DAY -= 0.5;
                }

                if (input.dKey)
                {
                    bool facingStaff = false;

                    // The staff sectors are 0 to 20, 160 to 200 and 340 to 360; from outside them,
                    // the turn target is 0 to 20.
                    if (GameState.cam3DAY >= 0 && GameState.cam3DAY <= 20)
                    {
                        facingStaff = true;
                    }
                    else if (GameState.cam3DAY >= 160 && GameState.cam3DAY <= 200)
                    {
                        facingStaff = true;
                    }
                    else if (GameState.cam3DAY >= 340 && GameState.cam3DAY <= 360)
                    {
                        facingStaff = true;
                    }

                    if (facingStaff)
                    {
                        GameState.target3DAngleFrom = -1;
                        GameState.target3DAngleTo = -1;
                        // Entering the database starts at page 0 with no shop menu.
                        GameState.room = 0;
                        GameState.currentMenu = null;
                        GameState.page = 0;
                    }
                    else
                    {
                        GameState.target3DAngleFrom = 0;
                        GameState.target3DAngleTo = 20;
                    }
                }

                if (input.lKey)
                {
                    if (GameState.cam3DAY >= 238 && GameState.cam3DAY <= 270)
                    {
                        GameState.target3DAngleFrom = -1;
                        GameState.target3DAngleTo = -1;
                        GameUtil.Transition(GameState.location, Constant.OVERVIEW);
                    }
                    else
                    {
                        GameState.target3DAngleFrom = 238;
                        GameState.target3DAngleTo = 270;
                    }
                }

                if (input.aKey || input.pKey)
                {
                    // One sector serves both shops. Which one opens depends on whether the entity
                    // index is even or odd and on the key pressed; a mismatched key still clears
                    // the target but opens nothing.
                    if (GameState.cam3DAY >= 12 && GameState.cam3DAY <= 42)
                    {
                        GameState.target3DAngleFrom = -1;
                        GameState.target3DAngleTo = -1;

                        if (GameState.inEntity % 2 == 0 && input.aKey)
                        {
                            GameState.currentMenu = null;
                            GameState.room = 4;
                        }
                        else if (GameState.inEntity % 2 == 1 && input.pKey)
                        {
                            GameState.room = 3;
                            GameState.currentMenu = Constant.PARTS_MENU;
                        }
                    }
                    else
                    {
                        GameState.target3DAngleFrom = 12;
                        GameState.target3DAngleTo = 42;
                    }
                }

                if (input.cKey)
                {
                    if (GameState.cam3DAY >= 102 && GameState.cam3DAY <= 132)
                    {
                        GameState.target3DAngleFrom = -1;
                        GameState.target3DAngleTo = -1;
                        GameState.room = 6;
                        GameState.currentMenu = Constant.SCRAP_MENU;
                    }
                    else
                    {
                        GameState.target3DAngleFrom = 102;
                        GameState.target3DAngleTo = 132;
                    }
                }

                if (input.bKey)
                {
                    if (GameState.cam3DAY >= 282 && GameState.cam3DAY <= 312)
                    {
                        GameState.target3DAngleFrom = -1;
                        GameState.target3DAngleTo = -1;
                        GameState.room = 1;
                        GameState.currentMenu = Constant.BAR_MENU;
                    }
                    else
                    {
                        GameState.target3DAngleFrom = 282;
                        GameState.target3DAngleTo = 312;
                    }
                }

                // This entry has no angle check. The first visit adds collectible 253 with a
                // message and a headline; later visits go straight to the pirate shop.
                if (input.tKey && isPiratePort)
                {
                    if (!AttributeUtil.Contains(GameState.collectibles, 253))
                    {
                        AttributeUtil.Add(GameState.collectibles, 253);
                        GameUtil.SetMessage(GameState.text.GetText("collectedCollectible") + GameState.text.GetTileName(253));
                        GameState.headline = GameState.text.GetText("eventCollectible") + inEntity.name;
                    }

                    GameState.target3DAngleFrom = -1;
                    GameState.target3DAngleTo = -1;
                    GameState.room = 8;
                    GameState.currentMenu = Constant.PIRATE_MENU;
                }
            }

            // This runs even while the log is open, so a turn that has already started keeps
            // going.
            long millis = ProgramUtil.GetMillis();

            if (millis >= lastMoveTime + 50)
            {
                // The camera always turns forward, 8 degrees per step. Sectors are at least 20
                // degrees wide, so a step cannot jump over one. For example, starting at 100 and
                // heading for 102 to 132, one step gives 108, and the next step finds the camera
                // inside and clears the target.
                if (GameState.target3DAngleFrom >= 0 && GameState.target3DAngleTo >= 0)
                {
                    if (GameState.cam3DAY >= GameState.target3DAngleFrom && GameState.cam3DAY <= GameState.target3DAngleTo)
                    {
                        GameState.target3DAngleFrom = -1;
                        GameState.target3DAngleTo = -1;
                    }
                    else if (GameState.cam3DAY < GameState.target3DAngleFrom || GameState.cam3DAY > GameState.target3DAngleTo)
                    {
                        GameState.cam3DAY += 8;
                    }
                }

                lastMoveTime = millis;
            }

            // The angle is wrapped before use. The camera orbits at radius 20 with a 90 degree
            // offset, so it faces the centre; for example, at 180 degrees it sits at X = 0, Z = 20.
            GameState.cam3DAY = ProgramUtil.WrapValue(GameState.cam3DAY);
            GameState.cam3DX = 20 * -Math.Cos((GameState.cam3DAY - 90) * Constant.ANGLE_TO_RADIAN);
            GameState.cam3DZ = 20 * Math.Sin((GameState.cam3DAY - 90) * Constant.ANGLE_TO_RADIAN);
        }

        /// <summary>
        /// Handles the addon shop, whose menu rows hold an id and a price. Ids 4, 5 and 3 set
        /// engineColour to 9, 10 and 12, and can be bought only while a different colour is set.
        /// Any other id is added once to GameState.addons, and buying it again only shows a
        /// warning.
        /// </summary>
        private static void HandleAddonShop(Input input)
        {
            if (!GameState.captainsLogOpen)
            {
                if (input.upKey)
                {
                    // The selection wraps: up from 0 goes to the last row, and down from the last
                    // row goes to 0.
                    if (GameState.menuChoice <= 0)
                    {
                        GameState.menuChoice = (byte)(Constant.ADDONS_MENU.GetLength(0) - 1);
                    }
                    else
                    {
                        GameState.menuChoice--;
                    }
                }
                else if (input.downKey)
                {
                    if (GameState.menuChoice >= (byte)(Constant.ADDONS_MENU.GetLength(0) - 1))
                    {
                        GameState.menuChoice = 0;
                    }
                    else
                    {
                        GameState.menuChoice++;
                    }
                }
                else if (input.enterKey || input.spaceKey)
                {
                    if (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 3
                        || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5
                        || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4)
                    {

                        if ((Constant.ADDONS_MENU[GameState.menuChoice, 0] == 3 && GameState.engineColour == 12)
                            || (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5 && GameState.engineColour == 10)
                            || (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4 && GameState.engineColour == 9))
                        {
                            GameUtil.SetWarning(GameState.text.GetText("alreadyPurchased"));
                        }
                        else if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1])
                        {
                            if (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4)
                            {
                                GameState.engineColour = 9;
                            }
                            else if (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5)
                            {
                                GameState.engineColour = 10;
                            }
                            else
                            {
                                GameState.engineColour = 12;
                            }

                            GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
                        }
                        else
                        {
                            GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                        }
                    }
                    else
                    {
                        if (AttributeUtil.Contains(GameState.addons, (byte)(Constant.ADDONS_MENU[GameState.menuChoice, 0])))
                        {
                            GameUtil.SetWarning(GameState.text.GetText("alreadyPurchased"));
                        }
                        else if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1])
                        {
                            GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];

                            AttributeUtil.Add(GameState.addons, (byte)(Constant.ADDONS_MENU[GameState.menuChoice, 0]));
                        }
                        else
                        {
                            GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                        }
                    }
                }

                // The l check stands outside the key chain, so it also runs on a call that made a
                // purchase.
                if (input.lKey)
                {
                    GameState.menuChoice = 0;
                    GameState.room = Constant.OUTSIDE;
                }
            }
        }

        /// <summary>
        /// Pages are clamped, not wrapped. At a pirate port the upper limit comes from the pirate
        /// database; otherwise it comes from the normal database.
        /// </summary>
        private static void HandleDatabase(Input input)
        {
            if (!GameState.captainsLogOpen)
            {
                if (input.leftKey)
                {
                    if (GameState.page > 0)
                    {
                        GameState.page--;
                    }
                }
                else if (input.rightKey)
                {
                    if (isPiratePort)
                    {
                        if (GameState.page < (GameState.text.pirateDatabase.GetLength(0) - 1))
                        {
                            GameState.page++;
                        }
                    }
                    else
                    {
                        if (GameState.page < (GameState.text.database.GetLength(0) - 1))
                        {
                            GameState.page++;
                        }
                    }
                }

                if (input.lKey)
                {
                    GameState.menuChoice = 0;
                    GameState.room = Constant.OUTSIDE;
                }
            }
        }

        /// <summary>
        /// With no conversation open, the bar offers the rock blaster (only when the entity index
        /// is a multiple of 3), a patron conversation, spacejack and the bar shop. While a
        /// conversation is open, l only closes it.
        /// </summary>
        private static void HandleBar(Input input, Entity inEntity)
        {
            if (!GameState.captainsLogOpen)
            {
                if (GameState.conversation == null)
                {
                    if (GameState.inEntity % 3 == 0 && input.aKey)
                    {
                        GameState.room = 7;
                    }

                    if (input.tKey)
                    {
                        // chance picks one of 25 texts, patronConversation0 to
                        // patronConversation24. The colour is random from 0 to 15, except that
                        // chance 0 always uses colour 4.
                        int chance = random.Next(25);

                        byte colour = (byte)(random.Next(16));

                        if (chance == 0)
                        {
                            colour = 4;
                        }

                        GameState.conversation = new Transmission(colour, -1, -1, -1, -1, GameState.text.GetText("patronConversation" + chance.ToString()));
                    }

                    if (input.pKey)
                    {
                        // Spacejack is reset on each entry, so every visit starts a fresh game.
                        MiniGameUtil.ResetSpacejack();
                        GameState.room = 9;
                    }

                    // HandleShop does nothing while a conversation is open, so a t press that
                    // starts one also blocks the shop keys in that same call.
                    HandleShop(input, inEntity);

                    if (input.lKey)
                    {
                        GameState.menuChoice = 0;
                        GameState.room = Constant.OUTSIDE;
                    }
                }
                else
                {
                    if (input.lKey)
                    {
                        GameState.conversation = null;
                    }
                }
            }
        }

        private static void HandlePartsShop(Input input, Entity inEntity)
        {
            if (!GameState.captainsLogOpen)
            {
                HandleShop(input, inEntity);

                if (input.lKey)
                {
                    GameState.menuChoice = 0;
                    GameState.room = Constant.OUTSIDE;
                }
            }
        }

        private static void HandleScrapYard(Input input, Entity inEntity)
        {
            if (!GameState.captainsLogOpen)
            {
                HandleShop(input, inEntity);

                if (input.lKey)
                {
                    GameState.menuChoice = 0;
                    GameState.room = Constant.OUTSIDE;
                }
            }
        }

        private static void HandlePirateShop(Input input, Entity inEntity)
        {
            if (!GameState.captainsLogOpen)
            {
                HandleShop(input, inEntity);

                if (input.lKey)
                {
                    GameState.menuChoice = 0;
                    GameState.room = Constant.OUTSIDE;
                }
            }
        }

        /// <summary>
        /// Shared by the bar, parts, scrap and pirate rooms. Each menu row holds an item id, a buy
        /// price and a sell price. Buying spends column 1 and gives the item. Selling with
        /// backspace needs the item in inventory, adds column 2 and takes the item.
        /// </summary>
        private static void HandleShop(Input input, Entity inEntity)
        {
            if (!GameState.captainsLogOpen && GameState.currentMenu != null && GameState.conversation == null)
            {
                if (input.upKey)
                {
                    if (GameState.menuChoice <= 0)
                    {
                        GameState.menuChoice = (byte)(GameState.currentMenu.GetLength(0) - 1);
                    }
                    else
                    {
                        GameState.menuChoice--;
                    }
                }
                else if (input.downKey)
                {
                    if (GameState.menuChoice >= (byte)(GameState.currentMenu.GetLength(0) - 1))
                    {
                        GameState.menuChoice = 0;
                    }
                    else
                    {
                        GameState.menuChoice++;
                    }
                }
                else if (input.enterKey || input.spaceKey)
                {
                    if (GameState.chits >= GameState.currentMenu[GameState.menuChoice, 1])
                    {
                        GameState.chits -= GameState.currentMenu[GameState.menuChoice, 1];
                        InventoryUtil.Give(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]);

                        // Only trades in the pirate shop, room 8, set the headline.
                        if (GameState.room == 8)
                        {
                            GameState.headline = GameState.text.GetText("eventPirate") + inEntity.name;
                        }
                    }
                    else
                    {
                        GameUtil.SetWarning(GameState.text.GetText("noFunds"));
                        return;
                    }
                }
                else if (input.backSpaceKey)
                {
                    if (InventoryUtil.Contains(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]))
                    {
                        GameState.chits += GameState.currentMenu[GameState.menuChoice, 2];
                        InventoryUtil.Take(GameState.inventory, GameState.currentMenu[GameState.menuChoice, 0]);

                        if (GameState.room == 8)
                        {
                            GameState.headline = GameState.text.GetText("eventPirate") + inEntity.name;
                        }
                    }
                }
            }
        }
    }
}
