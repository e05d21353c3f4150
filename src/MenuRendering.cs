/*
 * Renders the title screen for one frame entirely from shared GameState: Draw paints the backdrop,
 * then picks the main menu, credits or options screen by menuMode. The main and options screens
 * first draw the menu planet, a 128-by-64 window of the entity's two-layer tile map, and then its
 * clouds, both shaded by a lit arc worked out from the entity's angle. The menu methods then put
 * title images, buttons and text on top. They choose button colours and key letters from the save
 * and generation task status, and draw developer overlays when flags ask for them. Nothing is
 * returned, and later calls paint over earlier ones, so call order decides what ends up visible.
 */
using System.Threading.Tasks;
using Startron.Draw;

namespace Startron {

    class MenuRendering {
        /// <summary>
        /// Screen offset of the developer picture grid; DRAW_PAD_Y is also used as that grid's row
        /// count in DrawMainMenu.
        /// </summary>
        const int DRAW_PAD_X = 24;
        const int DRAW_PAD_Y = 12;

        /// <summary>
        /// Entry point for a menu frame: the backdrop always comes first so every mode draws over
        /// it.
        /// </summary>
        public static void Draw() {
            SpaceDrawUtil.DrawBackdrop(GameState.menuSystem, GameState.menuPlanet);

            // Mode 0 is the main menu, 1 credits (no planet), 2 options; any other value leaves
            // only the backdrop on screen.
            switch (GameState.menuMode) {
                case 0: {
                    DrawPlanet(GameState.menuPlanet);
                    DrawClouds(GameState.menuPlanet);
                    DrawMainMenu();
                    break;
                }
                case 1: {
                    DrawCredits();
                    break;
                }
                case 2: {
                    DrawPlanet(GameState.menuPlanet);
                    DrawClouds(GameState.menuPlanet);
                    DrawOptionsMenu();
                    break;
                }
            }
        }

        /// <summary>
        /// Draws the entity's tile map as a flat strip, tile by tile, with each column marked lit
        /// or dark. It also writes the ground colour pair to GameState before any tile is drawn, so
        /// the tile calls in this pass run after the palette is set.
        /// </summary>
        static void DrawPlanet(Entity entity) {
            byte tile;
            // Lighting wraps over 256 columns, while the loop below draws only the first
            // columnCount (128) of them.
            int circumference = 256;
            int layerDepth = 64;
            int columnCount = 128;
            // Screen cell of map column 0, row 0; every tile lands at (origin + column, origin +
            // row) scaled by menuZoom and truncated to int.
            int originX = GameState.midScreenX - 6;
            int originY = GameState.midScreenY;

            // Fallback palette for entities that are not planets; planets overwrite it in the
            // switch below.
            GameState.litGroundColour = 7;
            GameState.darkGroundColour = 8;

            // The lit arc spans 180 degrees of the 256-column circumference. For angle 0, litStart
            // = 270/360*256 = 192 and litEnd = 450/360*256 = 320. The wrap term i < litEnd - 256
            // then lights columns 0 to 63. For angle 90, the arc is 128 to 256, so none of the
            // drawn columns 0 to 127 is lit.
            int litStart = (int) ((360 - entity.angle - 90) / 360f * circumference);
            int litEnd = (int) ((360 - entity.angle + 90) / 360f * circumference);

            // The community subtype picks the lit and dark ground colours; minimal and any
            // unlisted subtype share the default case.
            if (entity.type == EntityType.PLANET) {
                switch (entity.subType) {
                    case CommunityType.town: {
                        GameState.litGroundColour = 14;
                        GameState.darkGroundColour = 6;
                        break;
                    }
                    case CommunityType.city: {
                        GameState.litGroundColour = 13;
                        GameState.darkGroundColour = 5;
                        break;
                    }
                    case CommunityType.metropolis: {
                        GameState.litGroundColour = 7;
                        GameState.darkGroundColour = 8;
                        break;
                    }
                    case CommunityType.outpost: {
                        GameState.litGroundColour = 7;
                        GameState.darkGroundColour = 14;
                        break;
                    }
                    case CommunityType.minimal:
                    default: {
                        GameState.litGroundColour = 12;
                        GameState.darkGroundColour = 4;
                        break;
                    }
                }

                // Only planets get an atmosphere, drawn before the tiles so they cover it; its
                // centre (origin + 64, origin + 32) is the middle of the 128-by-64 tile window.
                SpaceDrawUtil.DrawAtmosphere(
                    9,
                    (int) ((originX + 64) * GameState.menuZoom),
                    (int) ((originY + 32) * GameState.menuZoom),
                    (int) (62 * GameState.menuZoom),
                    (int) (68 * GameState.menuZoom)
                );
            }

            // Row j of the front layer sits at map[i, j] and its matching cell in the second layer
            // at map[i, j + layerDepth]; both are drawn at the same screen cell.
            for (int i = 0; i < columnCount; i++) {
                for (int j = 0; j < layerDepth; j++) {
                    tile = entity.map[i, j];

                    // Road connectors get four neighbour flags (up, right, down, left). A side
                    // counts as joined when the front-layer neighbour or its second-layer
                    // counterpart connects road. Each flag is forced false at the map edge by the
                    // bounds test before it.
                    if (TileUtil.IsConnector(tile)) {
                        SpaceDrawUtil.DrawConnector(
                            entity.map[i, j],
                            (int) ((originX + i) * GameState.menuZoom),
                            (int) ((originY + j) * GameState.menuZoom),
                            i,
                            j,
                            (i > litStart && i < litEnd) || (i > circumference + litStart) || (i < litEnd - circumference),
                            j > 0 && (TileUtil.ConnectsRoad(entity.map[i, j - 1]) || TileUtil.ConnectsRoad(entity.map[i, j + layerDepth - 1])),
                            i < circumference - 1 && (TileUtil.ConnectsRoad(entity.map[i + 1, j]) || TileUtil.ConnectsRoad(entity.map[i + 1, j + layerDepth])),
                            j < layerDepth - 1 && (TileUtil.ConnectsRoad(entity.map[i, j + 1]) || TileUtil.ConnectsRoad(entity.map[i, j + layerDepth + 1])),
                            i > 0 && (TileUtil.ConnectsRoad(entity.map[i - 1, j]) || TileUtil.ConnectsRoad(entity.map[i - 1, j + layerDepth]))
                        );
                    } else if (TileUtil.IsConnectorWire(tile)) {
                        // Same as the road case, but neighbours are tested with ConnectsWire, so
                        // roads and wires join only to their own kind.
                        SpaceDrawUtil.DrawConnector(
                            entity.map[i, j],
                            (int) ((originX + i) * GameState.menuZoom),
                            (int) ((originY + j) * GameState.menuZoom),
                            i,
                            j,
                            (i > litStart && i < litEnd) || (i > circumference + litStart) || (i < litEnd - circumference),
                            j > 0 && (TileUtil.ConnectsWire(entity.map[i, j - 1]) || TileUtil.ConnectsWire(entity.map[i, j + layerDepth - 1])),
                            i < circumference - 1 && (TileUtil.ConnectsWire(entity.map[i + 1, j]) || TileUtil.ConnectsWire(entity.map[i + 1, j + layerDepth])),
                            j < layerDepth - 1 && (TileUtil.ConnectsWire(entity.map[i, j + 1]) || TileUtil.ConnectsWire(entity.map[i, j + layerDepth + 1])),
                            i > 0 && (TileUtil.ConnectsWire(entity.map[i - 1, j]) || TileUtil.ConnectsWire(entity.map[i - 1, j + layerDepth]))
                        );
                    } else {
                        // Any other front tile is drawn with just its lit flag, with no neighbour
                        // checks.
                        SpaceDrawUtil.DrawTile(
                            entity.map[i, j],
                            (int) ((originX + i) * GameState.menuZoom),
                            (int) ((originY + j) * GameState.menuZoom),
                            (i > litStart && i < litEnd) || (i > circumference + litStart) || (i < litEnd - circumference)
                        );
                    }

                    // The second-layer tile is drawn after the front one at the same cell, so it
                    // overwrites it; air and emptiness are skipped, which leaves the front tile
                    // visible.
                    if (entity.map[i, j + layerDepth] != Tile.air && entity.map[i, j + layerDepth] != Tile.emptiness) {
                        SpaceDrawUtil.DrawTile(
                            entity.map[i, j + layerDepth],
                            (int) ((originX + i) * GameState.menuZoom),
                            (int) ((originY + j) * GameState.menuZoom),
                            (i > litStart && i < litEnd) || (i > circumference + litStart) || (i < litEnd - circumference)
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Draws every non-null cloud in GameState.clouds as one character, using the same
        /// 256-column lit arc as DrawPlanet so clouds match the planet's shading.
        /// </summary>
        static void DrawClouds(Entity entity) {
            bool visible;
            int circumference = 256;
            int litStart = (int) ((360 - entity.angle - 90) / 360f * circumference);
            int litEnd = (int) ((360 - entity.angle + 90) / 360f * circumference);

            foreach (Cloud cloud in GameState.clouds) {
                if (cloud != null) {
                    // The lit test samples four columns left of the cloud's x, not the cloud's own
                    // column.
                    int lightTestX = cloud.x - 4;

                    visible = (lightTestX > litStart && lightTestX < litEnd) || (lightTestX > circumference + litStart) || (lightTestX < litEnd - circumference);

                    // Lit clouds use colour 15 and dark ones 8; big clouds are a full block and
                    // small ones a small square. Position is cloud coordinates shifted by (54, 30)
                    // then zoomed, independent of midScreenX.
                    GeneralDrawUtil.DrawCharacter(
                        (short) (visible ? 15 : 8),
                        cloud.big ? '█' : '■',
                        (int) ((cloud.x + 64 - 10) * GameState.menuZoom),
                        (int) ((cloud.y + 32 - 2) * GameState.menuZoom)
                    );
                }
            }
        }

        /// <summary>
        /// Builds the main menu over the planet. The title goes first, then the footer and buttons,
        /// then developer and item overlays, then message and warning, so later items cover earlier
        /// ones where they overlap.
        /// </summary>
        static void DrawMainMenu() {
            // Four title images 16 columns apart, from midScreenX - 32 to midScreenX + 16, placed
            // at the truncated menuTitlePosition row.
            ImageDrawUtil.DrawImage(Resource.title1, GameState.midScreenX - 32, (int) GameState.menuTitlePosition);
            ImageDrawUtil.DrawImage(Resource.title2, GameState.midScreenX - 16, (int) GameState.menuTitlePosition);
            ImageDrawUtil.DrawImage(Resource.title3, GameState.midScreenX, (int) GameState.menuTitlePosition);
            ImageDrawUtil.DrawImage(Resource.title4, GameState.midScreenX + 16, (int) GameState.menuTitlePosition);

            GeneralDrawUtil.DrawRightText(string.Concat(GameState.text.GetText("credits1"), " ", GameState.text.GetText("credits2")), GameState.screenWidth - 1, GameState.screenHeight - 1);
            // Centred by taking half the label length and 4 more off midScreenX.
            GeneralDrawUtil.DrawButton(GameState.text.GetText("credits"), 6, GameState.midScreenX - GameState.text.GetText("credits").Length / 2 - 4, GameState.screenHeight - 2, 2, 'c');
            GeneralDrawUtil.DrawText("v0.77", 0, GameState.screenHeight - 1);

            // The readout button appears only when the array is non-null and non-empty.
            if (GameState.cosmosReadout != null && GameState.cosmosReadout.Length > 0) {
                GeneralDrawUtil.DrawMultilineButton(GameState.cosmosReadout, 1, 0, GameState.midScreenY, 2);
            }

            if (GameState.squished) {
                GeneralDrawUtil.DrawCentreText(GameState.text.GetText("squishedHelp1"), GameState.midScreenX, GameState.screenHeight - 4);
                GeneralDrawUtil.DrawCentreText(GameState.text.GetText("squishedHelp2"), GameState.midScreenX, GameState.screenHeight - 3);
            }

            // Idle state (no savingTick and no running save task): with a cosmos, offer regenerate
            // and play; without one, offer new game on the 'g' key instead.
            if (GameState.savingTick == 0 && WriteUtil.saveThread.Status != TaskStatus.Running) {
                if (GameState.cosmosExists) {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("regenerate"), 6, 1, GameState.screenHeight - 8, 4, 'g');
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("play"), 1, 36, GameState.screenHeight - 8, 4, 'p');
                } else {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("newGame"), 1, 1, GameState.screenHeight - 8, 4, 'g');
                }
            } else {
                // While busy, regenerate is drawn in colour 8 without a key letter. Play keeps 'p'
                // only if a cosmos exists; otherwise it is also greyed, and new game is not
                // offered.
                if (GameState.cosmosExists) {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("regenerate"), 8, 1, GameState.screenHeight - 8, 4);
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("play"), 1, 36, GameState.screenHeight - 8, 4, 'p');
                } else {
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("regenerate"), 8, 1, GameState.screenHeight - 8, 4);
                    GeneralDrawUtil.DrawButton(GameState.text.GetText("play"), 8, 36, GameState.screenHeight - 8, 4);
                }
            }

            // Quit is greyed and has no key while the save task runs; otherwise it uses colour 12
            // and 'q'. Its x subtracts the label length, so the button stays right-aligned
            // whatever the language.
            if (WriteUtil.saveThread.Status == TaskStatus.Running) {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("quit"), 8, GameState.screenWidth - GameState.text.GetText("quit").Length - 11, GameState.screenHeight - 8, 4);
            } else {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("quit"), 12, GameState.screenWidth - GameState.text.GetText("quit").Length - 11, GameState.screenHeight - 8, 4, 'q');
            }

            GeneralDrawUtil.DrawButton(GameState.text.GetText("options"), 6, GameState.midScreenX - GameState.text.GetText("options").Length / 2 - 4, GameState.screenHeight - 8, 4, 'o');

            // Generation is checked first, so if both tasks run only "generating" is shown.
            if (WriteUtil.generationThread.Status == TaskStatus.Running) {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("generating"), 1, 1, 1, 4);
            } else if (WriteUtil.saveThread.Status == TaskStatus.Running) {
                GeneralDrawUtil.DrawButton(GameState.text.GetText("saving"), 1, 1, 1, 4);
            }

            // Developer overlay: colour test, a box around the picture grid, the grid itself, and
            // markers for the current colour and cursor.
            if (GameState.devMode) {
                ImageDrawUtil.DrawColourTest();
                GeneralDrawUtil.DrawBox(Constant.WHITE, 23, 11, 41, 25);

                // 16 columns by DRAW_PAD_Y (12) rows; each cell uses its picture value as both
                // colours, so it shows as a solid block of that colour.
                for (int i = 0; i < 16; i++) {
                    for (int j = 0; j < DRAW_PAD_Y; j++) {
                        GeneralDrawUtil.DrawCharacter(GameState.picture[i, j], GameState.picture[i, j], '█', DRAW_PAD_X + i, DRAW_PAD_Y + j);
                    }
                }

                // The colour marker sits in column 0, row 10 + drawColour, and the cursor marker
                // is offset by the same pads as the grid.
                GeneralDrawUtil.DrawCharacter(4, 0, '→', 0, 10 + GameState.drawColour);
                GeneralDrawUtil.DrawCharacter(15, '►', DRAW_PAD_X + GameState.cursorX, DRAW_PAD_Y + GameState.cursorY);
            }

            // Lays out non-null items seven per row, 17 columns by 7 rows apart. index counts only
            // drawn items, so nulls leave no gaps: the eighth drawn item (index 7) lands at (0,
            // 7).
            if (GameState.itemMode) {
                int index = 0;

                for (int i = 0; i < Resource.items.Length; i++) {
                    if (Resource.items[i] != null) {
                        ImageDrawUtil.DrawImage(Resource.items[i], 17 * (index % 7), 7 * (index / 7));
                        index++;
                    }
                }
            }

            // Message and warning share one position; the warning is drawn second and covers the
            // message when both are set.
            if (GameState.message != null) {
                GeneralDrawUtil.DrawButton(GameState.message, (short)ColourCore.good, 1, 5, 4);
            }

            if (GameState.warning != null) {
                GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 1, 5, 4);
            }
        }

        /// <summary>
        /// Credits screen: a blue box from halfMidScreenX to its mirror on the right, 21 rows tall
        /// from the title row, with credit lines at fixed offsets below the title and blank rows
        /// between groups.
        /// </summary>
        static void DrawCredits() {
            GeneralDrawUtil.DrawBox((short)BoxStyle.blue, GameState.halfMidScreenX, (int) GameState.menuTitlePosition, GameState.screenWidth - GameState.halfMidScreenX, (int) GameState.menuTitlePosition + 21);

            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits3"), GameState.midScreenX, (int) GameState.menuTitlePosition + 7);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits4"), GameState.midScreenX, (int) GameState.menuTitlePosition + 8);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits5"), GameState.midScreenX, (int) GameState.menuTitlePosition + 9);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits6"), GameState.midScreenX, (int) GameState.menuTitlePosition + 11);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits7"), GameState.midScreenX, (int) GameState.menuTitlePosition + 13);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits8"), GameState.midScreenX, (int) GameState.menuTitlePosition + 14);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits9"), GameState.midScreenX, (int) GameState.menuTitlePosition + 16);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits10"), GameState.midScreenX, (int) GameState.menuTitlePosition + 17);
            GeneralDrawUtil.DrawCentreText(GameState.text.GetText("credits11"), GameState.midScreenX, (int) GameState.menuTitlePosition + 19);

            // Title images are drawn after the box and text, so they cover the top of the box.
            ImageDrawUtil.DrawImage(Resource.title1, GameState.midScreenX - 32, (int) GameState.menuTitlePosition);
            ImageDrawUtil.DrawImage(Resource.title2, GameState.midScreenX - 16, (int) GameState.menuTitlePosition);
            ImageDrawUtil.DrawImage(Resource.title3, GameState.midScreenX, (int) GameState.menuTitlePosition);
            ImageDrawUtil.DrawImage(Resource.title4, GameState.midScreenX + 16, (int) GameState.menuTitlePosition);

            // Same footer and credits button as the main menu, so the credits key is still shown
            // on this screen.
            GeneralDrawUtil.DrawRightText(string.Concat(GameState.text.GetText("credits1"), " ", GameState.text.GetText("credits2")), GameState.screenWidth - 1, GameState.screenHeight - 1);
            GeneralDrawUtil.DrawButton(GameState.text.GetText("credits"), 6, GameState.midScreenX - GameState.text.GetText("credits").Length / 2 - 4, GameState.screenHeight - 2, 2, 'c');
            GeneralDrawUtil.DrawText("v0.77", 0, GameState.screenHeight - 1);
        }

        /// <summary>
        /// Options screen: one row per platform option, label right-aligned before centre and value
        /// after it, plus a selection arrow and any message or warning.
        /// </summary>
        static void DrawOptionsMenu() {
            GeneralDrawUtil.DrawRightText(GameState.text.GetText("credits1") + " " + GameState.text.GetText("credits2"), GameState.screenWidth - 1, GameState.screenHeight - 1);
            GeneralDrawUtil.DrawText("v0.77", 0, GameState.screenHeight - 1);

            GeneralDrawUtil.DrawBox((short)BoxStyle.blue, GameState.halfMidScreenX, GameState.midScreenY - 10, GameState.screenWidth - GameState.halfMidScreenX, GameState.midScreenY + 10);
            GeneralDrawUtil.DrawText(GameState.text.GetText("options"), GameState.halfMidScreenX + 1, GameState.midScreenY - 9, 'o');

            // Windows and Linux have separate option lists; the same choice must be made again for
            // the arrow below so the labels match.
            string[] choiceArray = ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS;

            for (int i = 0; i < choiceArray.Length; i++) {
                string choice = choiceArray[i];

                // Rows are two lines apart starting at midScreenY - 8: option 0 is at -8 and
                // option 3 at -2. Labels end at midScreenX - 1 and values start at midScreenX + 3.
                GeneralDrawUtil.DrawRightText(GameState.text.GetText(choice), GameState.midScreenX - 1, GameState.midScreenY + i * 2 - 8);

                // Unlisted option names draw only their label, with no value.
                switch (choice) {
                    case "language": {
                        GeneralDrawUtil.DrawText(GameState.text.GetText(GameState.language), GameState.midScreenX + 3, GameState.midScreenY + i * 2 - 8);
                        break;
                    }
                    case "autosave": {
                        // Autosave reads "off" for any interval of 10000 or less and "on" above
                        // that.
                        GeneralDrawUtil.DrawText(GameState.text.GetText(GameState.autosaveInterval <= 10000 ? "off" : "on"), GameState.midScreenX + 3, GameState.midScreenY + i * 2 - 8);
                        break;
                    }
                    case "obfuscateSave": {
                        GeneralDrawUtil.DrawText(GameState.text.GetText(GameState.obfuscatePlayerData ? "on" : "off"), GameState.midScreenX + 3, GameState.midScreenY + i * 2 - 8);
                        break;
                    }
                    case "transitionCinematics": {
                        GeneralDrawUtil.DrawText(GameState.text.GetText(GameState.transitionCinematics ? "on" : "off"), GameState.midScreenX + 3, GameState.midScreenY + i * 2 - 8);
                        break;
                    }
                    case "interfaceBeep": {
                        GeneralDrawUtil.DrawText(GameState.text.GetText(GameState.beeperOn ? "on" : "off"), GameState.midScreenX + 3, GameState.midScreenY + i * 2 - 8);
                        break;
                    }
                    case "linuxWindowRefresh": {
                        GeneralDrawUtil.DrawText(GameState.text.GetText(GameState.refreshLinuxTerminalOnDraw ? "on" : "off"), GameState.midScreenX + 3, GameState.midScreenY + i * 2 - 8);
                        break;
                    }
                }
            }

            // Arrow goes just left of the selected label by subtracting that label's length.
            // optionsChoice must be a valid index into the current platform's list.
            GeneralDrawUtil.DrawCharacter(4, '→', GameState.midScreenX - 2 - GameState.text.GetText(ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS[GameState.optionsChoice] : Constant.LINUX_OPTIONS[GameState.optionsChoice]).Length, GameState.midScreenY + GameState.optionsChoice * 2 - 8);

            GeneralDrawUtil.DrawText(GameState.text.GetText("optionsSelect"), GameState.halfMidScreenX + 1, GameState.midScreenY + 8);

            // Drawn last so they sit over the options box.
            if (GameState.message != null) {
                GeneralDrawUtil.DrawButton(GameState.message, (short)ColourCore.good, 1, 5, 4);
            }

            if (GameState.warning != null) {
                GeneralDrawUtil.DrawButton(GameState.warning, (short)ColourCore.warning, 1, 5, 4);
            }
        }
    }
}
