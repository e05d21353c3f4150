/*
 * Advances the story by checking storyPoint against one condition per stage; when a stage's
 * condition holds, it sends a transmission and increments storyPoint. Stages wait in turn on the
 * perspective, inventory amounts, a mine tile in the current entity's map, a powered mine flag,
 * tile 107 in the map, and two more powered flags. The checks are separate ifs in rising order, so
 * one call can pass through several stages whose conditions already hold. From storyPoint 7 onward
 * nothing happens.
 */
namespace Startron
{
    class StoryProcessing
    {
        public static void Process()
        {
            // This transmission does not advance storyPoint. It is sent only while no
            // transmissions exist and cosmosClock is exactly 10.
            if (GameState.storyPoint == 0 && GameState.cosmosClock == 10 && GameState.transmissions.Count == 0)
            {
                GameUtil.SendTransmission(Constant.EVENT_GENERIC, 0, 1, GameState.text.GetText("story1"));
            }

            if (GameState.storyPoint == 0 && GameState.perspective == 5)
            {
                GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story2"));
                GameState.storyPoint++;
            }

            if (GameState.storyPoint == 1)
            {
                // All five amounts must be held at once, for example 2 of item 133 together with 7
                // of item 141.
                if ((InventoryUtil.GetAmount(GameState.inventory, 133) >= 2)
                    && (InventoryUtil.GetAmount(GameState.inventory, 128) >= 1)
                    && (InventoryUtil.GetAmount(GameState.inventory, 129) >= 1)
                    && (InventoryUtil.GetAmount(GameState.inventory, 136) >= 4)
                    && (InventoryUtil.GetAmount(GameState.inventory, 141) >= 7))
                {
                    GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story3"));
                    GameState.storyPoint++;
                }
            }

            if (GameState.storyPoint == 2)
            {
                bool foundMine = false;
                bool foundOre = false;

                // With no current entity, this stage waits without sending anything.
                Entity inEntity = GameUtil.GetCurrentEntity();

                if (inEntity != null)
                {
                    if (inEntity.map != null)
                    {
                        // The map is scanned as two halves of halfHeight rows each. For height 9,
                        // halfHeight is 4, so rows 0 to 3 are paired with rows 4 to 7.
                        int halfHeight = inEntity.height / 2;

                        for (int i = 0; i < inEntity.width; i++)
                        {
                            for (int j = 0; j < halfHeight; j++)
                            {
                                // Tile 105 in the lower layer marks a mine, and the tile in
                                // the same column of the upper layer decides whether ore counts
                                // as found.
                                if (inEntity.map[i, j + halfHeight] == 105)
                                {
                                    foundMine = true;

                                    switch (inEntity.map[i, j])
                                    {
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 5:
                                        case 6:
                                        case 7:
                                        case 8:
                                        case 9:
                                        case 10:
                                        case 12:
                                        case 13:
                                        case 14:
                                            foundOre = true;
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // A mine without ore sends the story4N hint instead of advancing.
                    if (foundMine)
                    {
                        if (foundOre)
                        {
                            GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story4"));
                            GameState.storyPoint++;
                        }
                        // Without ore the hint is sent once, unless it is already the last one.
                        else if (GameState.GetLastTransmission() == null || !GameState.GetLastTransmission().text.Equals(GameState.text.GetText("story4N")))
                        {
                            GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story4N"));
                        }
                    }
                }
            }

            if (GameState.storyPoint == 3 && GameState.poweredMineFlag)
            {
                GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story5"));
                GameState.storyPoint++;
            }

            if (GameState.storyPoint == 4)
            {
                bool foundRefinery = false;

                Entity inEntity = GameUtil.GetCurrentEntity();

                if (inEntity != null && inEntity.map != null)
                {
                    int halfHeight = inEntity.height / 2;

                    for (int i = 0; i < inEntity.width; i++)
                    {
                        for (int j = 0; j < halfHeight; j++)
                        {
                            // Only the upper half of the map is searched for tile 107.
                            if (inEntity.map[i, j] == 107)
                            {
                                foundRefinery = true;
                            }
                        }
                    }
                }

                if (foundRefinery)
                {
                    GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story6"));
                    GameState.storyPoint++;
                }
            }

            if (GameState.storyPoint == 5 && GameState.poweredRefineryFlag)
            {
                GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story7"));
                GameState.storyPoint++;
            }

            if (GameState.storyPoint == 6 && GameState.poweredYardFlag)
            {
                GameUtil.SendTransmission(Constant.EVENT_GENERIC, GameState.text.GetText("story8"));
                GameState.storyPoint++;
            }
        }
    }
}
