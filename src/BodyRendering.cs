/*
 * Draws one frame of the close-up view of the body the player is at: the backdrop, the body's tile
 * map, particles, gas-giant clouds, the ship with its edge markers, and the panels. Draw is the
 * only entry point. It picks the wipe colour, stores the drawing size of the current entity type
 * in the static width and height fields, eases the camera toward the ship, then calls the private
 * helpers in a fixed order, the UI last. DrawBody reads those size fields, so it is only valid
 * after Draw has set them in the same frame. Moons and planets are drawn as a half-map sphere
 * view; rocks, gas giants and stations as a flat map.
 */
using System;
using Startron.Draw;

namespace Startron
{
    /// <summary>
    /// Static renderer with no instance state; everything it needs comes from GameState, the
    /// current system and entity, and the size fields that Draw refreshes each frame.
    /// </summary>
    internal class BodyRendering
    {
        private static readonly byte[,] stars;
        /// <summary>
        /// Width of one map layer, in columns, for the current entity type. Draw sets it each frame
        /// and DrawBody uses it for loop bounds and layer offsets. It stays 0 until the first Draw
        /// and keeps its last value when the type is unknown.
        /// </summary>
        private static int width;
        private static int height;
        /// <summary>
        /// Half sizes are written out by hand for each type rather than computed, so a new size in
        /// Draw must update all four fields together.
        /// </summary>
        private static int halfWidth;
        private static int halfHeight;
        /// <summary>
        /// Millisecond timestamp of the last gas-giant rotation step; it throttles the animation to
        /// one step every 200 ms, whatever the frame rate.
        /// </summary>
        private static long lastGasGiantUpdate;
        /// <summary>
        /// Shared generator used only for the flicker in the energy-funnel beam colour.
        /// </summary>
        private static readonly Random random;

        /// <summary>
        /// Static constructor: it runs once before first use. The size fields start at 0 and only
        /// become meaningful once Draw has run.
        /// </summary>
        static BodyRendering()
        {
            stars = InitialisationUtil.GenerateStarField(width: GameState.screenWidth * 2, height: GameState.screenHeight);
            width = 0;
            height = 0;
            halfWidth = 0;
            halfHeight = 0;
            random = new Random();
        }

        /// <summary>
        /// Per-frame entry point. It first sets the wipe colour and the size fields, then moves the
        /// camera, then draws the layers from the back forwards. The order matters because DrawBody
        /// depends on the size fields and on the camera position set earlier in this method.
        /// </summary>
        public static void Draw()
        {
            // Get graphical information first
            System system = GameUtil.GetCurrentSystem();
            Entity entity = GameUtil.GetCurrentEntity();

            // Set cosmos colour
            switch (system.spaceColour)
            {
                // Maps the system's space colour to a wipe colour: 1 gives 1, 2 gives 8, 3 gives
                // 5, and anything else, including 0, gives 0.
                case 1:
                    GameState.wipeColour = 1;
                    break;
                case 2:
                    GameState.wipeColour = 8;
                    break;
                case 3:
                    GameState.wipeColour = 5;
                    break;
                default:
                    GameState.wipeColour = 0;
                    break;
            }

            // Set draging width & height
            switch (entity.type)
            {
                // Each case stores one layer's width and height; the full map is twice this height
                // (see DrawBody). For example, a planet is 256 by 64, and only 128 columns of it
                // are on screen at a time.
                case Constant.ENTITY_ROCKS: // 64x32
                    width = 64;
                    height = 32;
                    halfWidth = 32;
                    halfHeight = 16;
                    break;
                case Constant.ENTITY_MOON: // 128x32
                    width = 128;
                    height = 32;
                    halfWidth = 64;
                    halfHeight = 16;
                    break;
                case Constant.ENTITY_PLANET: // 256x64
                    width = 256;
                    height = 64;
                    halfWidth = 128;
                    halfHeight = 32;
                    break;
                case Constant.ENTITY_GAS_GIANT: // 128x64
                    width = 128;
                    height = 64;
                    halfWidth = 64;
                    halfHeight = 32;
                    break;
                case Constant.ENTITY_STATION:
                    width = 32;
                    height = 16;
                    halfWidth = 16;
                    halfHeight = 8;
                    break;
                // An unknown type leaves the size fields as they were last frame and shows the
                // localised "invalid" text; DrawBody then also hits its own default case.
                default:
                    GeneralDrawUtil.DrawText(text: GameState.text.GetText("invalid"), x: GameState.midScreenX, y: GameState.midScreenY);
                    break;
            }

            // Update cam coords
            if (GameState.bodyPosX < GameState.camPosX - 20)
            {
                // The camera follows the ship with a dead zone of 20 columns either side
                // horizontally and 10 rows vertically, and moves only one cell per frame. For
                // example, with bodyPosX 30 and camPosX 5, 30 > 25, so camPosX becomes 6 this
                // frame and keeps creeping until the gap is within 20.
                GameState.camPosX--;
            }

            if (GameState.bodyPosX > GameState.camPosX + 20)
            {
                GameState.camPosX++;
            }

            // The vertical checks are the same as the horizontal ones with a smaller band, so a
            // large jump of the ship takes many frames to catch up.
            if (GameState.bodyPosY < GameState.camPosY - 10)
            {
                GameState.camPosY--;
            }

            if (GameState.bodyPosY > GameState.camPosY + 10)
            {
                GameState.camPosY++;
            }

            // Check if system is lit
            bool systemLit = system.type != 1 && system.type != 7 && system.type != 3;

            // Draw stars and other stuff to background
            SpaceDrawUtil.DrawBackdrop(system, entity);

            // Draw the body itself
            DrawBody(entity: entity, systemLit: systemLit);

            // Draw background particles
            DrawParticles();

            // Draw gas giant clouds
            DrawClouds(entity: entity, systemLit: systemLit);

            // Draw the top entities
            DrawEntities();

            // Draw base UI
            DrawUi(inSystem: system, inEntity: entity);
        }

        /// <summary>
        /// Draws the entity's tile map at the camera-adjusted screen position. systemLit is false
        /// for system types 1, 3 and 7, and then every tile is drawn unlit. Flat bodies shade each
        /// cell by comparing it with its neighbour in the direction the body faces. Spheres shade
        /// by whether the column is on the lit half of the disk. The map stores two layers stacked
        /// vertically: rows 0 to height-1 are the base, and rows height to 2*height-1 hold an upper
        /// layer that is drawn at the same screen cell.
        /// </summary>
        private static void DrawBody(Entity entity, bool systemLit)
        {
            // Determine direction body faces
            byte direction;

            // Turns the angle into one of four facings from 360 minus the angle. For example,
            // angle 300 gives 60, so 2; angle 200 gives 160, so 1; angle 100 gives 260, so 0;
            // angle 10 gives 350, so 3. Angle 0 gives 360, which falls through to 3.
            if (360 - entity.angle < 90)
                direction = 2;
            else if (360 - entity.angle >= 90 && 360 - entity.angle < 180)
                direction = 1;
            else if (360 - entity.angle >= 180 && 360 - entity.angle < 270)
                direction = 0;
            else
                direction = 3;

            // Fix default colour so default structures look fine
            GameState.litGroundColour = 7;
            // Both ground colours are set before any tile is drawn this frame; only planets change
            // them below, so every other type keeps 7 and 8.
            GameState.darkGroundColour = 8;

            switch (entity.type)
            {
                // Normal map
                case Constant.ENTITY_ROCKS:
                case Constant.ENTITY_GAS_GIANT:
                    // The top-left corner is chosen so that the map's centre sits at mid-screen
                    // when the camera is at 0, and it shifts opposite to the camera. For example,
                    // midScreenX 60, halfWidth 32 and camPosX 4 give offsetX 24.
                    int offsetX = GameState.midScreenX - halfWidth - GameState.camPosX;
                    int offsetY = GameState.midScreenY - halfHeight - GameState.camPosY;

                    if (entity.type == Constant.ENTITY_GAS_GIANT)
                    {
                        // The gas giant is drawn centred on the map centre, with its tiles painted
                        // over it afterwards. The float argument is 0.1 times the system index mod
                        // 10, which is 0.0 to 0.9 for a non-negative index.
                        SpaceDrawUtil.DrawGasGiant(2, 6, offsetX + halfWidth, offsetY + halfHeight, 128, 0.1f * (GameState.inSystem % 10), GameState.gasGiantAngle);

                        // Update gas giant animation
                        long millis = ProgramUtil.GetMillis();

                        // The rotation advances by one step at most every 200 ms;
                        // lastGasGiantUpdate is only moved forward when a step is taken.
                        if (millis >= lastGasGiantUpdate + 200)
                        {
                            GameState.gasGiantAngle = ProgramUtil.WrapValue(value: GameState.gasGiantAngle + 1);
                            lastGasGiantUpdate = millis;
                        }
                    }

                    // The flat view draws the whole layer width, unlike the sphere view, which
                    // draws half.
                    for (int n = 0; n < width; n++)
                    {
                        for (int y = 0; y < height; y++)
                        {
                            bool backLit;
                            // Cells are lit by facing. In the default case and case 3, a cell is
                            // lit at the map edge or when the neighbour is empty (0). Cases 1 and
                            // 2 need a non-empty neighbour on the left or right. The edge checks
                            // come first so the neighbour index never leaves the layer.
                            switch (direction)
                            {
                                default:
                                    backLit = n == width - 1 || entity.map[n + 1, y] == 0;
                                    break;
                                case 1:
                                    backLit = n != 0 && entity.map[n - 1, y] != 0;
                                    break;
                                case 2:
                                    backLit = n != width - 1 && entity.map[n + 1, y] != 0;
                                    break;
                                case 3:
                                    backLit = n == 0 || entity.map[n - 1, y] == 0;
                                    break;
                            }

                            // Tiles 184 to 195 are drawn as connectors joined to neighbours that
                            // pass the road test, and tiles 196 to 203 use the wire test. Each of
                            // the four flags checks a neighbour in both layers, in the order up,
                            // right, down, left, and each is false at the matching map edge.
                            switch (entity.map[n, y])
                            {
                                case byte tile when tile >= 184 && tile <= 195:
                                    SpaceDrawUtil.DrawConnector(entity.map[n, y], offsetX + n, offsetY + y, n, y, systemLit & backLit, y > 0 && (TileUtil.ConnectsRoad(entity.map[n, y - 1]) || TileUtil.ConnectsRoad(entity.map[n, y + height - 1])), n < width - 1 && (TileUtil.ConnectsRoad(entity.map[n + 1, y]) || TileUtil.ConnectsRoad(entity.map[n + 1, y + height])), y < height - 1 && (TileUtil.ConnectsRoad(entity.map[n, y + 1]) || TileUtil.ConnectsRoad(entity.map[n, y + height + 1])), n > 0 && (TileUtil.ConnectsRoad(entity.map[n - 1, y]) || TileUtil.ConnectsRoad(entity.map[n - 1, y + height])));
                                    break;
                                // Same as the block above with ConnectsWire; the screen position
                                // is the offset plus the map column and row, and the map position
                                // is passed as well.
                                case byte tile when tile >= 196 && tile <= 203:
                                    SpaceDrawUtil.DrawConnector(entity.map[n, y], offsetX + n, offsetY + y, n, y, systemLit & backLit, y > 0 && (TileUtil.ConnectsWire(entity.map[n, y - 1]) || TileUtil.ConnectsWire(entity.map[n, y + height - 1])), n < width - 1 && (TileUtil.ConnectsWire(entity.map[n + 1, y]) || TileUtil.ConnectsWire(entity.map[n + 1, y + height])), y < height - 1 && (TileUtil.ConnectsWire(entity.map[n, y + 1]) || TileUtil.ConnectsWire(entity.map[n, y + height + 1])), n > 0 && (TileUtil.ConnectsWire(entity.map[n - 1, y]) || TileUtil.ConnectsWire(entity.map[n - 1, y + height])));
                                    break;
                                default:
                                    SpaceDrawUtil.DrawTile(entity.map[n, y], offsetX + n, offsetY + y, systemLit & backLit);
                                    break;
                            }

                            // An upper-layer cell is drawn over the base only when it is neither
                            // air nor emptiness; it reuses the base cell's lighting.
                            if (entity.map[n, y + height] != Tile.air && entity.map[n, y + height] != Tile.emptiness)
                            {
                                SpaceDrawUtil.DrawTile(entity.map[n, y + height], offsetX + n, offsetY + y, systemLit & backLit);
                            }
                        }
                    }
                    break;
                // Sphere map
                case Constant.ENTITY_MOON:
                case Constant.ENTITY_PLANET:
                    // The sphere view uses the same top-left formula, but only halfWidth columns
                    // are drawn, so the on-screen box is 128 by 64 for a planet and 64 by 32 for a
                    // moon.
                    offsetX = GameState.midScreenX - halfWidth - GameState.camPosX;
                    offsetY = GameState.midScreenY - halfHeight - GameState.camPosY;

                    // These give the map-column range facing the light: from -90 to +90 degrees
                    // around 360 minus the angle, scaled to the map width. For width 256 and angle
                    // 90, the start is 180/360*256 = 128 and the end is 360/360*256 = 256. The int
                    // cast truncates toward zero, so negative values round up.
                    int halfDiskStart = (int)(((360 - entity.angle - 90) / 360f) * width);
                    int halfDiskEnd = (int)(((360 - entity.angle + 90) / 360f) * width);

                    if (entity.type == Constant.ENTITY_PLANET)
                    {
                        // Planet sub-types 1 to 4 pick the lit and dark ground colours; any other
                        // value, including 0, gives 12 and 4. The default label sits between the
                        // cases but only matches values not listed.
                        switch (entity.subType)
                        {
                            case 1:
                                GameState.litGroundColour = 14;
                                GameState.darkGroundColour = 6;
                                break;
                            case 2:
                                GameState.litGroundColour = 13;
                                GameState.darkGroundColour = 5;
                                break;
                            case 3:
                                GameState.litGroundColour = 7;
                                GameState.darkGroundColour = 8;
                                break;
                            default:
                                GameState.litGroundColour = 12;
                                GameState.darkGroundColour = 4;
                                break;
                            case 4:
                                GameState.litGroundColour = 7;
                                GameState.darkGroundColour = 14;
                                break;
                        }

                        // The atmosphere is centred on the visible half disk: offset plus 64 and
                        // 32 is the middle of the 128 by 64 planet box.
                        SpaceDrawUtil.DrawAtmosphere(9, offsetX + 64, offsetY + 32, 62, 68);
                    }

                    // First pass: the base layer and the upper layer, skipping upper tiles 212 to
                    // 217, which the second pass draws so they sit on top of everything else.
                    for (int x = 0; x < halfWidth; x++)
                    {
                        // flipSide shows the other half of the map. Screen column x reads map
                        // column x or x plus halfWidth, so lookX covers 0 to width-1 across both
                        // sides.
                        int lookX = x + (GameState.flipSide ? halfWidth : 0);

                        for (int y = 0; y < height; y++)
                        {
                            // A column is lit when it lies inside the lit range, or in the part
                            // that wraps past either map edge. For width 256 and angle 300, the
                            // start is trunc(-21.3) = -21 and the end is 106. That lights columns
                            // 0 to 105 directly and 236 to 255 through lookX > 256 - 21. An end
                            // above width wraps the same way through lookX < end - width.
                            bool backLit = systemLit && ((lookX > halfDiskStart && lookX < halfDiskEnd) || lookX > width + halfDiskStart || lookX < halfDiskEnd - width);

                            switch (entity.map[lookX, y])
                            {
                                case byte tile when tile >= 184 && tile <= 195:
                                    SpaceDrawUtil.DrawConnector(entity.map[lookX, y], offsetX + x, offsetY + y, x, y, backLit, y > 0 && (TileUtil.ConnectsRoad(entity.map[lookX, y - 1]) || TileUtil.ConnectsRoad(entity.map[lookX, y + height - 1])), lookX < width - 1 && (TileUtil.ConnectsRoad(entity.map[lookX + 1, y]) || TileUtil.ConnectsRoad(entity.map[lookX + 1, y + height])), y < height - 1 && (TileUtil.ConnectsRoad(entity.map[lookX, y + 1]) || TileUtil.ConnectsRoad(entity.map[lookX, y + height + 1])), lookX > 0 && (TileUtil.ConnectsRoad(entity.map[lookX - 1, y]) || TileUtil.ConnectsRoad(entity.map[lookX - 1, y + height])));
                                    break;
                                case byte tile when tile >= 196 && tile <= 203:
                                    SpaceDrawUtil.DrawConnector(entity.map[lookX, y], offsetX + x, offsetY + y, x, y, backLit, y > 0 && (TileUtil.ConnectsWire(entity.map[lookX, y - 1]) || TileUtil.ConnectsWire(entity.map[lookX, y + height - 1])), lookX < width - 1 && (TileUtil.ConnectsWire(entity.map[lookX + 1, y]) || TileUtil.ConnectsWire(entity.map[lookX + 1, y + height])), y < height - 1 && (TileUtil.ConnectsWire(entity.map[lookX, y + 1]) || TileUtil.ConnectsWire(entity.map[lookX, y + height + 1])), lookX > 0 && (TileUtil.ConnectsWire(entity.map[lookX - 1, y]) || TileUtil.ConnectsWire(entity.map[lookX - 1, y + height])));
                                    break;
                                default:
                                    SpaceDrawUtil.DrawTile(entity.map[lookX, y], offsetX + x, offsetY + y, backLit);
                                    break;
                            }

                            // Upper-layer tiles 212 to 217 fall into the empty cases and are left
                            // for the second pass.
                            if (entity.map[lookX, y + height] != Tile.air && entity.map[lookX, y + height] != Tile.emptiness)
                            {
                                switch (entity.map[lookX, y + height])
                                {
                                    case 212:
                                    case 213:
                                    case 214:
                                    case 215:
                                    case 216:
                                    case 217:
                                        break;
                                    default:
                                        SpaceDrawUtil.DrawTile(entity.map[lookX, y + height], offsetX + x, offsetY + y, backLit);
                                        break;
                                }
                            }
                        }
                    }

                    // Second render pass for front, we also draw lines this time

                    for (int x = 0; x < halfWidth; x++)
                    {
                        // Second pass over the same visible columns: it redraws detail band tile
                        // 93 with its own neighbour shading and draws tiles 212 to 217 on top,
                        // with the beam line.
                        int lookX = x + (GameState.flipSide ? halfWidth : 0);

                        for (int y = 0; y < height; y++)
                        {
                            // Draw detail bands

                            if (entity.map[lookX, y + height] != Tile.air && entity.map[lookX, y + height] != Tile.emptiness)
                            {
                                switch (entity.map[lookX, y + height])
                                {
                                    case 93:
                                        // Like the flat-map shading, but "neighbour" means another
                                        // band tile (93) in the upper layer rather than an empty
                                        // cell.
                                        bool backLit;
                                        switch (direction)
                                        {
                                            default:
                                                // Detail bands (93) are shaded by comparing against
                                                // neighbouring band cells. The right-edge test uses
                                                // the visible column x, so it holds on either side.
                                                backLit = x == halfWidth - 1 || entity.map[lookX + 1, y + height] != 93;
                                                break;
                                            case 1:
                                                backLit = lookX != 0 && entity.map[lookX - 1, y + height] == 93;
                                                break;
                                            case 2:
                                                backLit = x != halfWidth - 1 && entity.map[lookX + 1, y + height] == 93;
                                                break;
                                            case 3:
                                                backLit = lookX == 0 || entity.map[lookX - 1, y + height] != 93;
                                                break;
                                        }

                                        // On the far side the band lighting is inverted, so the
                                        // same facing lights the opposite edges of the bands.
                                        if (GameState.flipSide) { backLit = !backLit; }

                                        SpaceDrawUtil.DrawTile(entity.map[lookX, y + height], offsetX + x, offsetY + y, systemLit && backLit);
                                        break;
                                    case 212:
                                    case 213:
                                    case 214:
                                    case 215:
                                    case 216:
                                    case 217:
                                        // These tiles use the same lit range as the first pass
                                        // rather than the band shading.
                                        SpaceDrawUtil.DrawTile(entity.map[lookX, y + height], offsetX + x, offsetY + y, systemLit && ((lookX > halfDiskStart && lookX < halfDiskEnd) || lookX > width + halfDiskStart || lookX < halfDiskEnd - width));

                                        // While energyFunnelFired is above 0, a horizontal line is
                                        // drawn from the fire position, adjusted for the camera
                                        // like the ship, to energyFunnelDrawToX columns to its
                                        // left. It is drawn once for each such tile visible in
                                        // this pass.
                                        if (GameState.energyFunnelFired > 0)
                                        {
                                            int laserOffsetX = GameState.energyFunnelFiredPosX - GameState.camPosX + GameState.midScreenX;
                                            int laserOffsetY = GameState.energyFunnelFiredPosY - GameState.camPosY + GameState.midScreenY;

                                            // Next(1, 3) returns 1 or 2, so each draw picks one of
                                            // two colours at random, giving a flicker. The pair is
                                            // 9 or 15 while energyFunnelFired is above 8, and 1 or
                                            // 8 once it has dropped to 8 or below.
                                            GeneralDrawUtil.DrawThickLine(
                                                random.Next(1, 3) == 1
                                                    ? GameState.energyFunnelFired > 8
                                                        ? (short)9
                                                        : (short)1
                                                    : GameState.energyFunnelFired > 8
                                                        ? (short)15
                                                        : (short)8, laserOffsetX, laserOffsetY, laserOffsetX - GameState.energyFunnelDrawToX, laserOffsetY);
                                        }

                                        break;
                                }
                            }
                        }
                    }

                    // The arrows flank the visible half, 2 columns left of the box and 2 columns
                    // past its right edge at mid-height; the two colours swap each time flash
                    // toggles, so they blink.
                    GeneralDrawUtil.DrawCharacter(
                        GameState.flash ? (short)4 : (short)1,
                        GameState.flash ? (short)1 : (short)4, '←', offsetX - 2, offsetY + halfHeight);

                    GeneralDrawUtil.DrawCharacter(
                        GameState.flash ? (short)4 : (short)1,
                        GameState.flash ? (short)1 : (short)4, '→', offsetX + halfWidth + 2, offsetY + halfHeight);
                    break;
                // Stations use the flat shading on a single layer; there are no connectors and no
                // upper layer here.
                case Constant.ENTITY_STATION:
                    offsetX = GameState.midScreenX - halfWidth - GameState.camPosX;
                    offsetY = GameState.midScreenY - halfHeight - GameState.camPosY;

                    for (int n = 0; n < width; n++)
                    {
                        for (int y = 0; y < height; y++)
                        {
                            bool backLit;
                            switch (direction)
                            {
                                default:
                                    backLit = n == width - 1 || entity.map[n + 1, y] == 0;
                                    break;
                                case 1:
                                    backLit = n != 0 && entity.map[n - 1, y] != 0;
                                    break;
                                case 2:
                                    backLit = n != width - 1 && entity.map[n + 1, y] != 0;
                                    break;
                                case 3:
                                    backLit = n == 0 || entity.map[n - 1, y] == 0;
                                    break;
                            }

                            SpaceDrawUtil.DrawTile(entity.map[n, y], offsetX + n, offsetY + y, systemLit & backLit);
                        }
                    }
                    break;
                // Unknown types show the "invalid" text and return before any tile is drawn.
                default:
                    GeneralDrawUtil.DrawText(text: GameState.text.GetText("invalid"), x: GameState.midScreenX, y: GameState.midScreenY);
                    return;
            }
        }

        /// <summary>
        /// Draws each live particle at its world position moved into camera space. Null slots and
        /// particles with no ticks left are skipped.
        /// </summary>
        private static void DrawParticles()
        {
            foreach (Particle particle in GameState.particles)
            {
                if (particle != null)
                {
                    if (particle.ticks > 0)
                    {
                        // Particles with dir 8 draw as a block that switches to lowColour in their
                        // last 3 ticks (ticks below 4); all others draw as '*' in their normal
                        // colour.
                        if (particle.dir == 8)
                        {
                            GeneralDrawUtil.DrawCharacter(particle.ticks < 4 ? particle.lowColour : particle.colour, '■', GameState.midScreenX + particle.x - GameState.camPosX, GameState.midScreenY + particle.y - GameState.camPosY);
                        }
                        else
                        {
                            GeneralDrawUtil.DrawCharacter(particle.colour, '*', GameState.midScreenX + particle.x - GameState.camPosX, GameState.midScreenY + particle.y - GameState.camPosY);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws cloud characters over planets only, after particles and before the ship. Each
        /// cloud is bright (15) when its map column is lit and 8 otherwise; big clouds use the full
        /// block.
        /// </summary>
        private static void DrawClouds(Entity entity, bool systemLit)
        {
            if (entity.type == Constant.ENTITY_PLANET)
            {
                // These repeat DrawBody's lit-range formula with the planet width of 256 written
                // out, so they must change together if the planet size changes.
                int halfDiskStart = (int)(((360 - entity.angle - 90) / 360f) * 256);
                int halfDiskEnd = (int)(((360 - entity.angle + 90) / 360f) * 256);

                foreach (Cloud cloud in GameState.clouds)
                {
                    if (cloud != null)
                    {
                        // The cloud's map column moves to the other half when flipSide is set, and
                        // then 4 is subtracted; the result is only used for the lighting test.
                        int cloudX = cloud.x + (GameState.flipSide ? 128 : 0) - 4;

                        // The lighting test uses the same wrap rules as DrawBody. The row is
                        // mirrored (64 minus y) on the front side and used as-is on the flip side.
                        GeneralDrawUtil.DrawCharacter(
                            systemLit && ((cloudX > halfDiskStart && cloudX < halfDiskEnd) || cloudX > 256 + halfDiskStart || cloudX < halfDiskEnd - 256) ? (short)15 : (short)8,
                            cloud.big ? '█' : '■',
                            cloud.x + 64 - GameState.camPosX - 128 - 4,
                            (GameState.flipSide ? cloud.y : 64 - cloud.y) - GameState.camPosY - 2);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the ship at its position relative to the camera, plus the four border markers that
        /// line up with its row and column.
        /// </summary>
        private static void DrawEntities()
        {
            // Ship
            int offsetX = GameState.bodyPosX - GameState.camPosX + GameState.midScreenX;
            int offsetY = GameState.bodyPosY - GameState.camPosY + GameState.midScreenY;

            // With the build menu open, the cell alternates each time flash toggles between the
            // ship arrow and a preview of the selected build tile, so both can be seen in one
            // cell.
            if (GameState.buildMenuOpen)
            {
                if (GameState.flash)
                {
                    GeneralDrawUtil.DrawCharacter(15, GeneralDrawUtil.GetArrow4(GameState.shipDirection), offsetX, offsetY);
                }
                else
                {
                    // The preview uses the template at buildChoice, so buildChoice must be a valid
                    // index into BUILD_MENU.
                    byte tile = Constant.BUILD_MENU[GameState.buildChoice].tile;

                    switch (tile)
                    {
                        // Connector tiles 184, 192 and 196 are previewed with all four connection
                        // flags set and lighting on, so the preview does not depend on neighbours.
                        case 184:
                        case 192:
                        case 196:
                            SpaceDrawUtil.DrawConnector(
                                tile,
                                offsetX,
                                offsetY,
                                0,
                                0,
                                true,
                                true,
                                true,
                                true,
                                true);
                            break;
                        default:
                            SpaceDrawUtil.DrawTile(tile, offsetX, offsetY, true);
                            break;
                    }
                }
            }
            else
            {
                GeneralDrawUtil.DrawCharacter(15, GeneralDrawUtil.GetArrow4(GameState.shipDirection), offsetX, offsetY);
            }

            // Ship position markers on the screen edges
            GeneralDrawUtil.DrawCharacter(15, '├', 0, offsetY);
            // The markers sit on the screen edges at the ship's row and column, even when the ship
            // itself is off screen.
            GeneralDrawUtil.DrawCharacter(15, '┤', GameState.screenWidth - 1, offsetY);
            GeneralDrawUtil.DrawCharacter(15, '┬', offsetX, 0);
            GeneralDrawUtil.DrawCharacter(15, '┴', offsetX, GameState.screenHeight - 1);
        }

        /// <summary>
        /// Draws the name header and one of three panels chosen by userInterface. 1 is the
        /// terraformer dialog and 2 is the energy funnel dialog; any other value shows the normal
        /// left panel and the build panel. The left panel's rows are fixed offsets from the bottom,
        /// from screenHeight minus 10 to minus 2. Some rows are shared by options that can be drawn
        /// over each other.
        /// </summary>
        private static void DrawUi(System inSystem, Entity inEntity)
        {
            // Header
            GeneralDrawUtil.DrawText(text: inEntity.name, x: 0, y: 0);

            // Left-side panel
            switch (GameState.userInterface)
            {
                default:
                    // The rounded box covers the bottom 11 rows, columns 0 to 16; it is redrawn
                    // taller below when there is no build menu.
                    GeneralDrawUtil.DrawBox(colour: (short)BoxStyle.rounded, startX: 0, startY: GameState.screenHeight - 11, endX: 16, endY: GameState.screenHeight);

                    // The interface option only appears when the tile above ground is 215, 216 or
                    // 217.
                    if (GameState.levelAir == 215 || GameState.levelAir == 216 || GameState.levelAir == 217)
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "interface"), x: 1, y: GameState.screenHeight - 10, highlightedChar: 'i'); // line 7
                    }
                    if (inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET)
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "flip"), x: 1, y: GameState.screenHeight - 9, highlightedChar: 'f'); // line 8
                    }

                    // Build options need a moon, planet, rocks or gas giant, and at least one of
                    // inSystem or inEntity must be non-zero. Otherwise the left box is drawn 13
                    // rows tall instead.
                    if ((inEntity.type == Constant.ENTITY_MOON || inEntity.type == Constant.ENTITY_PLANET || inEntity.type == Constant.ENTITY_ROCKS || inEntity.type == Constant.ENTITY_GAS_GIANT) && (GameState.inSystem != 0 || GameState.inEntity != 0))
                    {
                        if (GameState.buildMenuOpen)
                        {
                            DrawBuildMenu();
                            DrawBuildOverview();
                        }
                        else
                        {
                            GeneralDrawUtil.DrawBox(colour: (short)BoxStyle.rounded, startX: GameState.screenWidth - 24, startY: 1, endX: GameState.screenWidth, endY: 4); // right panel
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "buildMenu"), x: GameState.screenWidth - 23, y: 2, highlightedChar: 'u'); // (line 2)
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "beamUp"), x: 1, y: GameState.screenHeight - 8); // line 9
                        }
                    }
                    else
                    {
                        // This taller box is drawn after the 11-row one, over the same columns.
                        GeneralDrawUtil.DrawBox(colour: (short)BoxStyle.rounded, startX: 0, startY: GameState.screenHeight - 13, endX: 16, endY: GameState.screenHeight); // extend left panel for additional UI
                    }

                    if (GameState.inSystem != 0 || GameState.inEntity != 0)
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "deconstruct"), x: 1, y: GameState.screenHeight - 7, highlightedChar: 't'); // line 10

                        if (inEntity.type != Constant.ENTITY_STATION)
                        {
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "collect"), x: 1, y: GameState.screenHeight - 6, highlightedChar: 'l'); // line 11
                        }

                        if (GameState.mineTick == 0)
                        {
                            if (TileUtil.TileIsMinable(GameState.levelGround))
                            {
                                GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "mine"), x: 1, y: GameState.screenHeight - 5, highlightedChar: 'n'); // line 12
                            }
                        }
                        else
                        {
                            // The dot count is 3 minus mineTick mod 4, because the loop runs 4 -
                            // mineTick%4 times and skips n = 0. For example, mineTick 1 gives 2
                            // dots, 3 gives none, and 4 gives 3, so the dots shrink and then
                            // reset.
                            string dots = "";

                            for (int n = 0; n < 4 - GameState.mineTick % 4; n++)
                            {
                                if (n > 0)
                                {
                                    dots += ".";
                                }
                            }

                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "mining") + dots, x: 1, y: GameState.screenHeight - 5); // line 12
                        }
                    }

                    // Dock and refuel use the same row as mine and mining; they are drawn
                    // afterwards, so when the ground tile is 104 or 126 their text lands on that
                    // row last.
                    if (GameState.levelGround == 104) // special case
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "dock"), x: 1, y: GameState.screenHeight - 5, highlightedChar: 'k'); // line 12
                    }

                    if (GameState.levelGround == 126) // special case
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "refuel"), x: 1, y: GameState.screenHeight - 5); // line 12
                    }

                    // Zoom out is hidden while a mining action is in progress, that is, while
                    // mineTick is not 0.
                    if (GameState.mineTick == 0)
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "zoomOut"), x: 1, y: GameState.screenHeight - 4, highlightedChar: 'o'); // line 13
                    }

                    if (ProgramUtil.isWindows)
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "music"), x: 1, y: GameState.screenHeight - 3, highlightedChar: 'm'); // line 14
                    }

                    GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "quit"), x: 1, y: GameState.screenHeight - 2, highlightedChar: 'q'); // line 15

                    // Tiles UI
                    if (Constant.STRUCTURE_CHARACTERS.TryGetValue(GameState.levelAir, out char airCharacter))
                    {
                        // The tile buttons add the structure's glyph after the tile name only when
                        // STRUCTURE_CHARACTERS has an entry for it; otherwise the name is shown
                        // alone.
                        GeneralDrawUtil.DrawButton(text: GameState.text.GetText(key: "aboveGround") + GameState.text.GetTileName(GameState.levelAir) + " " + airCharacter, colour: 1, x: 18, y: GameState.screenHeight - 5); // line 12
                    }
                    else
                    {
                        GeneralDrawUtil.DrawButton(text: GameState.text.GetText(key: "aboveGround") + GameState.text.GetTileName(GameState.levelAir), colour: 1, x: 18, y: GameState.screenHeight - 5); // line 12
                    }

                    if (Constant.STRUCTURE_CHARACTERS.TryGetValue(GameState.levelGround, out char groundCharacter))
                    {
                        GeneralDrawUtil.DrawButton(text: GameState.text.GetText(key: "onGround") + GameState.text.GetTileName(GameState.levelGround) + " " + groundCharacter, colour: 1, x: 18, y: GameState.screenHeight - 3); // line 14
                    }
                    else
                    {
                        GeneralDrawUtil.DrawButton(text: GameState.text.GetText(key: "onGround") + GameState.text.GetTileName(GameState.levelGround), colour: 1, x: 18, y: GameState.screenHeight - 3); // line 14
                    }

                    break;
                case 1:
                    // The dialog box is inset by halfMidScreenX on both sides and by
                    // halfMidScreenY from the top, and is 20 rows tall; the leave hint sits two
                    // rows above its bottom edge.
                    int xMin = GameState.halfMidScreenX;
                    int yMin = GameState.halfMidScreenY;
                    int xMax = GameState.screenWidth - GameState.halfMidScreenX;

                    GeneralDrawUtil.DrawBox(colour: (short)BoxStyle.blue, startX: xMin, startY: yMin, endX: xMax, endY: yMin + 20);
                    GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "terraformer"), x: xMin + 2, y: yMin + 1);
                    GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "soilColour"), x: xMin + 3, y: yMin + 3);

                    if (inEntity.type == Constant.ENTITY_PLANET)
                    {
                        GeneralDrawUtil.DrawCharacter(4, '█', xMin + 4, yMin + 4);
                        GeneralDrawUtil.DrawCharacter(6, '█', xMin + 6, yMin + 4);
                        GeneralDrawUtil.DrawCharacter(5, '█', xMin + 8, yMin + 4);
                        GeneralDrawUtil.DrawCharacter(8, '█', xMin + 10, yMin + 4);
                        // The pointer sits under the swatch for the current sub-type, 2 columns
                        // per step. For example, sub-type 2 puts it at xMin + 8, under colour 5.
                        GeneralDrawUtil.DrawCharacter(4, '↑', xMin + 4 + inEntity.subType * 2, yMin + 5);
                    }
                    else
                    {
                        GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "noSoil"), x: xMin + 4, y: yMin + 4);
                    }

                    GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "generateTree"), x: xMin + 3, y: yMin + 6, highlightedChar: 't');
                    GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "generateGrass"), x: xMin + 3, y: yMin + 8, highlightedChar: 'g');
                    GeneralDrawUtil.DrawRightText(text: GameState.text.GetText(key: "leave"), x: xMax - 3, y: yMin + 18, highlightedChar: 'l');
                    break;
                case 2:
                    xMin = GameState.halfMidScreenX;
                    yMin = GameState.halfMidScreenY;
                    xMax = GameState.screenWidth - GameState.halfMidScreenX;

                    GeneralDrawUtil.DrawBox((short)BoxStyle.blue, xMin, yMin, xMax, yMin + 20);
                    GeneralDrawUtil.DrawText(GameState.text.GetText("energyFunnel"), xMin + 2, yMin + 1);
                    // The black preview box runs from xMax - 30 to xMax - 2 and from yMin + 1 to
                    // yMin + 14; the preview origin below is its centre.
                    GeneralDrawUtil.DrawBox((short)BoxStyle.black, xMax - 30, yMin + 1, xMax - 2, yMin + 14);

                    if (GameState.levelAir == 216)
                    {
                        if (GameUtil.SystemHasSun(system: inSystem))
                        {
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "energyFunnelOnline"), x: xMin + 3, y: yMin + 3);
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "energyFunnelFunnel1"), x: xMin + 3, y: yMin + 5, highlightedChar: 'f');
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "energyFunnelFunnel2"), x: xMin + 3, y: yMin + 6, highlightedChar: 'f');
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "energyFunnelNotCharged"), x: xMin + 3, y: yMin + 7);
                        }
                        else
                        {
                            GeneralDrawUtil.DrawText(text: GameState.text.GetText(key: "energyFunnelOffline"), x: xMin + 3, y: yMin + 3);
                        }
                    }
                    else if (GameState.levelAir == 217)
                    {
                        // The aim indices select the target system and, when it has any, the
                        // target entity; both come from GameState and are not range-checked here.
                        var targetSystem = GameState.systems[GameState.energyFunnelAimSystem];
                        bool systemLit = targetSystem.type != 1 && targetSystem.type != 7 && targetSystem.type != 3;

                        Entity targetEntity;

                        // With no entities, targetEntity is null and the zoomed-in view shows the
                        // "no entity" text. A null element in a non-empty array shows the
                        // "destroyed" text instead.
                        if (targetSystem.entities.Length != 0)
                        {
                            targetEntity = targetSystem.entities[GameState.energyFunnelAimEntity];
                        }
                        else
                        {
                            targetEntity = null;
                        }

                        const int textAreaUX = 3;
                        const int textAreaUY = 5;
                        const int aimRangeModeUY = textAreaUY;

                        GeneralDrawUtil.DrawText(GameState.text.GetText("energyFunnelCharged"), xMin + textAreaUX, yMin + textAreaUY);
                        GeneralDrawUtil.DrawText(GameState.text.GetText("energyFunnelAimedAt"), xMin + textAreaUX, yMin + textAreaUY + 2);
                        GeneralDrawUtil.DrawText(targetSystem.name, xMin + textAreaUX + 1, yMin + textAreaUY + 3);

                        // xMax - 16 is the middle column of the black box, and yMin + 1 + 13/2
                        // uses integer division, so 6, which gives yMin + 7.
                        var previewOriginX = xMax - 2 - 14;
                        var previewOriginY = yMin + 1 + 13 / 2;

                        if (GameState.energyFunnelZoomedIn)
                        {
                            GeneralDrawUtil.DrawRightText(GameState.text.GetText("energyFunnelAimSystem"), xMax - 3, yMin + aimRangeModeUY + 10);
                            // Inside this branch energyFunnelZoomedIn is true, so the highlighted
                            // key is always 'o'; in the zoomed-out branch it is always 'i'.
                            GeneralDrawUtil.DrawRightText(GameState.text.GetText("energyFunnelZoomOut"), xMax - 3, yMin + aimRangeModeUY + 11, GameState.energyFunnelZoomedIn ? 'o' : 'i');

                            if (targetEntity == null)
                            {
                                if (targetSystem.entities.Length != 0)
                                {
                                    GeneralDrawUtil.DrawCentreText(GameState.text.GetText("energyFunnelEntityDestroyed"), previewOriginX, previewOriginY);
                                }
                                else
                                {
                                    GeneralDrawUtil.DrawCentreText(GameState.text.GetText("energyFunnelNoEntity"), previewOriginX, previewOriginY);
                                }
                            }
                            else
                            {
                                GeneralDrawUtil.DrawText(targetEntity.name, xMin + textAreaUX + 1, yMin + textAreaUY + 4);
                                GeneralDrawUtil.DrawText(GameState.text.GetText("energyFunnelFire"), xMin + textAreaUX, yMin + textAreaUY + 6, 'p');
                                GeneralDrawUtil.DrawText(GameState.text.GetText("energyFunnelDisclaimer"), xMin + textAreaUX, yMin + textAreaUY + 13);

                                switch (targetEntity.type)
                                {
                                    case Constant.ENTITY_MOON:
                                        if (systemLit)
                                        {
                                            // Previews reuse the target system's lit rule. Lit
                                            // bodies are shaded spheres at the entity's angle;
                                            // unlit ones are flat filled circles in the dark
                                            // colour.
                                            SpaceDrawUtil.DrawSphere(7, 8, previewOriginX, previewOriginY, 3, targetEntity.angle);
                                        }
                                        else
                                        {
                                            SpaceDrawUtil.DrawFilledCircle(8, previewOriginX, previewOriginY, 3);
                                        }
                                        break;
                                    case Constant.ENTITY_PLANET:
                                        if (systemLit)
                                        {

                                            SpaceDrawUtil.DrawSphere(9, 1, previewOriginX, previewOriginY, 5, targetEntity.angle);

                                            // The inner sphere of radius 4, drawn over the
                                            // radius-5 atmosphere, uses the same sub-type colours
                                            // as the planet ground in DrawBody. Sub-type 4 is
                                            // drawn with DrawEgg.
                                            switch (targetEntity.subType)
                                            {
                                                case 1:
                                                    SpaceDrawUtil.DrawSphere(14, 6, previewOriginX, previewOriginY, 4, targetEntity.angle);
                                                    break;
                                                case 2:
                                                    SpaceDrawUtil.DrawSphere(13, 5, previewOriginX, previewOriginY, 4, targetEntity.angle);
                                                    break;
                                                case 3:
                                                    SpaceDrawUtil.DrawSphere(7, 8, previewOriginX, previewOriginY, 4, targetEntity.angle);
                                                    break;
                                                case 4:
                                                    SpaceDrawUtil.DrawEgg(7, 14, previewOriginX, previewOriginY, 4, targetEntity.angle);
                                                    break;
                                                default:
                                                    SpaceDrawUtil.DrawSphere(12, 4, previewOriginX, previewOriginY, 4, targetEntity.angle);
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            SpaceDrawUtil.DrawFilledCircle(1, previewOriginX, previewOriginY, 5);
                                            SpaceDrawUtil.DrawFilledCircle(4, previewOriginX, previewOriginY, 4);
                                        }
                                        break;
                                    case Constant.ENTITY_GAS_GIANT:
                                        if (systemLit)
                                        {
                                            SpaceDrawUtil.DrawSphere(10, 2, previewOriginX, previewOriginY, 5, targetEntity.angle);
                                        }
                                        else
                                        {
                                            SpaceDrawUtil.DrawFilledCircle(2, previewOriginX, previewOriginY, 5);
                                        }

                                        // The ring of '≡' with radius 9 uses the current wipe
                                        // colour as its second colour and is drawn whether or not
                                        // the system is lit.
                                        SpaceDrawUtil.DrawCircle(
                                            15,
                                            GameState.wipeColour,
                                            previewOriginX,
                                            previewOriginY, 9, '≡');
                                        break;
                                    case Constant.ENTITY_WORM:
                                        SpaceDrawUtil.DrawSphere(12, 4, previewOriginX, previewOriginY, 3, targetEntity.angle);

                                        // Four trailing segments are spaced 3 columns apart, each
                                        // 30 degrees further along wormAngle. Adding 0.5 before
                                        // the int cast rounds the sine for a positive origin, so
                                        // each segment moves at most 1 row. For example, a sine of
                                        // 0.5 gives +1 row and -0.6 gives -1.
                                        SpaceDrawUtil.DrawSphere(12, 4, previewOriginX + 3, (int)(previewOriginY + (Math.Sin((GameState.wormAngle + 30) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 2, targetEntity.angle);
                                        SpaceDrawUtil.DrawSphere(12, 4, previewOriginX + 6, (int)(previewOriginY + (Math.Sin((GameState.wormAngle + 60) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 2, targetEntity.angle);
                                        SpaceDrawUtil.DrawSphere(12, 4, previewOriginX + 9, (int)(previewOriginY + (Math.Sin((GameState.wormAngle + 90) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 2, targetEntity.angle);
                                        SpaceDrawUtil.DrawSphere(12, 4, previewOriginX + 12, (int)(previewOriginY + (Math.Sin((GameState.wormAngle + 120) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 2, targetEntity.angle);

                                        GeneralDrawUtil.DrawCharacter(7, GameState.wipeColour, '◄', previewOriginX - 3, previewOriginY - 1);
                                        GeneralDrawUtil.DrawCharacter(7, GameState.wipeColour, '◄', previewOriginX - 3, previewOriginY);
                                        break;
                                    case Constant.ENTITY_WHALE:
                                        SpaceDrawUtil.DrawSphere(8, 5, previewOriginX, previewOriginY, 2, targetEntity.angle);
                                        // Same technique on wormHoleAngle, with 10 degrees between
                                        // segments and the '☼' drawn on the second segment's row;
                                        // the flash toggle switches its colour between 3 and 9.
                                        SpaceDrawUtil.DrawSphere(8, 9, previewOriginX + 3, (int)(previewOriginY + (Math.Sin((GameState.wormHoleAngle + 10) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 3, targetEntity.angle);
                                        SpaceDrawUtil.DrawSphere(8, 5, previewOriginX + 6, (int)(previewOriginY + (Math.Sin((GameState.wormHoleAngle + 20) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 3, targetEntity.angle);
                                        GeneralDrawUtil.DrawCharacter(GameState.flash ? (short)3 : (short)9, '☼', previewOriginX + 3, (int)(previewOriginY + (Math.Sin((GameState.wormHoleAngle + 20) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)));
                                        SpaceDrawUtil.DrawSphere(8, 9, previewOriginX + 9, (int)(previewOriginY + (Math.Sin((GameState.wormHoleAngle + 30) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 2, targetEntity.angle);
                                        SpaceDrawUtil.DrawSphere(8, 5, previewOriginX + 12, (int)(previewOriginY + (Math.Sin((GameState.wormHoleAngle + 40) * ProgramUtil.DEGREES_TO_RADIANS) + 0.5)), 2, targetEntity.angle);
                                        break;
                                    default:
                                        // If the type has no entry, TryGetValue leaves
                                        // entityCharacter at its default char value and that is
                                        // what gets drawn.
                                        Constant.ENTITY_CHARACTERS.TryGetValue(targetEntity.type, out char entityCharacter);

                                        GeneralDrawUtil.DrawCharacter(15, entityCharacter, previewOriginX, previewOriginY);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            GeneralDrawUtil.DrawRightText(GameState.text.GetText("energyFunnelAimCosmos"), xMax - 3, yMin + aimRangeModeUY + 10);
                            GeneralDrawUtil.DrawRightText(GameState.text.GetText("energyFunnelZoomIn"), xMax - 3, yMin + aimRangeModeUY + 11, GameState.energyFunnelZoomedIn ? 'o' : 'i');

                            // In the zoomed-out view the target system's marker sits at the
                            // preview centre, with up to four neighbours drawn by index; -1 means
                            // there is no neighbour in that direction.
                            Constant.CENTRE_CHARACTERS.TryGetValue(targetSystem.type, out char markerCharacter);
                            GeneralDrawUtil.DrawCharacter(15, 0, markerCharacter, previewOriginX, previewOriginY);

                            if (targetSystem.n > -1)
                            {
                                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[targetSystem.n].type, out char neighbourCharacter);
                                // Vertical neighbours are placed 5 rows away and horizontal ones
                                // 10 columns away, with a line in colour 8 that starts one cell
                                // off the centre marker.
                                GeneralDrawUtil.DrawLine(8, previewOriginX, previewOriginY - 1, previewOriginX, previewOriginY - 5, Constant.DIRECTION_NORTH);
                                GeneralDrawUtil.DrawCharacter(15, 0, neighbourCharacter, previewOriginX, previewOriginY - 5);
                            }

                            if (targetSystem.e > -1)
                            {
                                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[targetSystem.e].type, out char neighbourCharacter);
                                GeneralDrawUtil.DrawLine(8, previewOriginX + 1, previewOriginY, previewOriginX + 10, previewOriginY, Constant.DIRECTION_EAST);
                                GeneralDrawUtil.DrawCharacter(15, 0, neighbourCharacter, previewOriginX + 10, previewOriginY);
                            }

                            if (targetSystem.s > -1)
                            {
                                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[targetSystem.s].type, out char neighbourCharacter);
                                GeneralDrawUtil.DrawLine(8, previewOriginX, previewOriginY + 1, previewOriginX, previewOriginY + 5, Constant.DIRECTION_SOUTH);
                                GeneralDrawUtil.DrawCharacter(15, 0, neighbourCharacter, previewOriginX, previewOriginY + 5);
                            }

                            if (targetSystem.w > -1)
                            {
                                Constant.CENTRE_CHARACTERS.TryGetValue(GameState.systems[targetSystem.w].type, out char neighbourCharacter);
                                GeneralDrawUtil.DrawLine(8, previewOriginX - 1, previewOriginY, previewOriginX - 10, previewOriginY, Constant.DIRECTION_WEST);
                                GeneralDrawUtil.DrawCharacter(15, 0, neighbourCharacter, previewOriginX - 10, previewOriginY);
                            }
                        }
                    }

                    GeneralDrawUtil.DrawRightText(text: GameState.text.GetText(key: "leave"), x: xMax - 3, y: yMin + 18, highlightedChar: 'l');
                    break;
            }
        }

        /// <summary>
        /// Draws the build list in the right panel, with arrows marking the selected entry. Its
        /// height follows BUILD_MENU's length, so adding templates grows the box.
        /// </summary>
        private static void DrawBuildMenu()
        {
            // The box runs from row 1 to row 6 + count: a title on row 2, entries from row 3, and
            // instructions on row 4 + count.
            GeneralDrawUtil.DrawBox(colour: (short)BoxStyle.rounded, startX: GameState.screenWidth - 24, startY: 1, endX: GameState.screenWidth, endY: 6 + Constant.BUILD_MENU.Length); // right panel

            // The arrows sit at both ends of row 3 + buildChoice, which is the row of the selected
            // entry.
            GeneralDrawUtil.DrawCharacter(4, '→', GameState.screenWidth - 23, 3 + GameState.buildChoice);
            GeneralDrawUtil.DrawCharacter(4, '←', GameState.screenWidth - 3, 3 + GameState.buildChoice);
            GeneralDrawUtil.DrawText(GameState.text.GetText(key: "buildMenu"), x: GameState.screenWidth - 23, y: 2, highlightedChar: 'u'); // (line 2)

            int line = 0;
            foreach (BuildTemplate template in Constant.BUILD_MENU)
            {
                if (Constant.STRUCTURE_CHARACTERS.TryGetValue(template.tile, out char character))
                {
                    GeneralDrawUtil.DrawText(character + " " + GameState.text.GetTileName(template.tile), x: GameState.screenWidth - 22, y: 3 + line);
                }
                else
                {
                    GeneralDrawUtil.DrawText(GameState.text.GetTileName(template.tile), x: GameState.screenWidth - 22, y: 3 + line);
                }

                line++;
            }

            // GetLength(0) on this one-dimensional array equals Length, so the instructions land
            // one row below the last entry.
            GeneralDrawUtil.DrawText(GameState.text.GetText(key: "buildMenuInstructions"), x: GameState.screenWidth - 23, y: 4 + Constant.BUILD_MENU.GetLength(0));
        }

        /// <summary>
        /// Shows the selected template in a left box: its name, each required resource with the
        /// amount held against the amount needed, the instructions, and an image when one exists
        /// for the tile.
        /// </summary>
        private static void DrawBuildOverview()
        {
            BuildTemplate buildTemplate = Constant.BUILD_MENU[GameState.buildChoice];

            GeneralDrawUtil.DrawBox((short)BoxStyle.rounded, 0, 1, 30, 20);

            if (Constant.STRUCTURE_CHARACTERS.TryGetValue(buildTemplate.tile, out char character))
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("build") + GameState.text.GetTileName(buildTemplate.tile) + " " + character, x: 1, y: 2);
            }
            else
            {
                GeneralDrawUtil.DrawText(GameState.text.GetText("build") + GameState.text.GetTileName(buildTemplate.tile), x: 1, y: 2);
            }

            // Each row of resources holds a resource id in column 0 and the required amount in
            // column 1. For example, a need of 5 while holding 2 prints the name followed by
            // (2/5), one row per resource from row 3.
            for (int n = 0; n < buildTemplate.resources.GetLength(0); n++)
            {
                GeneralDrawUtil.DrawText(
                    GameState.text.GetResourceName(buildTemplate.resources[n, 0]) + " (" + InventoryUtil.GetAmount(GameState.inventory, buildTemplate.resources[n, 0]) + "/" + buildTemplate.resources[n, 1] + ")",
                    x: 2,
                    y: 3 + n);
            }

            GeneralDrawUtil.DrawText(GameState.text.GetText(key: "buildInstructions"), x: 1, y: 10);

            // The image and its black frame are drawn only when BUILDING_IMAGES has an entry for
            // the tile; otherwise that part of the box stays empty.
            if (Constant.BUILDING_IMAGES.TryGetValue(buildTemplate.tile, out short[,] image))
            {
                GeneralDrawUtil.DrawBox((short)BoxStyle.black, 1, 11, 19, 19);
                ImageDrawUtil.DrawImage(image, 2, 12);
            }
        }
    }
}
