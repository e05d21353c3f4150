using System;

namespace Startron {
    /// <summary> Builds a new cosmos into GameState and saves it; also makes the maps of bodies and stations </summary>
    class CosmosGenerator {

        private static readonly Random random = new Random();

        private const int SYSTEM_COUNT = 100;

        /// <summary> Systems sit on a grid, one cell apart per link, inside this radius of cells round the galaxy centre </summary>
        private const int GRID_RADIUS = 7;
        private const int GRID_X = 16;
        private const int GRID_Y = 8;

        /// <summary> Entity types drawn by lot, repeated by weight: rocks, moons, planets, gas giants, caches, pirates, stations, worms, whales </summary>
        private static readonly byte[] ENTITY_LOTS = { 1, 1, 1, 1, 2, 2, 2, 3, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 7, 8, 9 };

        /// <summary> Single system centres drawn by lot: suns, black hole, white dwarf, nebula and asteroid belt </summary>
        private static readonly byte[] SYSTEM_LOTS = { 4, 5, 6, 8, 9, 10, 11, 12, 12, 13, 14, 15, 16, 1, 2, 7, Constant.SYSTEM_ASTEROID_BELT };

        /// <summary> Minable ground tiles laid in patches </summary>
        private static readonly byte[] ORES = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 13, 14 };

        /// <summary> Resets the player, builds the systems, starts the ship in the home system and saves the cosmos </summary>
        ///
        public static void Generate() {
            GameUtil.ResetPlayer();

            System[] systems = new System[SYSTEM_COUNT];
            int[] gridX = new int[SYSTEM_COUNT];
            int[] gridY = new int[SYSTEM_COUNT];
            bool[,] taken = new bool[GRID_RADIUS * 2 + 1, GRID_RADIUS * 2 + 1];

            // Home: Earth, a station (story1 points at entity 1), a moon, rocks, a gas giant and a cache
            gridX[0] = random.Next(-4, 5);
            gridY[0] = random.Next(-4, 5);
            taken[gridX[0] + GRID_RADIUS, gridY[0] + GRID_RADIUS] = true;
            systems[0] = new System("Sol", 12, gridX[0] * GRID_X, gridY[0] * GRID_Y, 6);
            systems[0].entities[0] = MakeEntity("Earth", Constant.ENTITY_PLANET, CommunityType.metropolis, 60);
            systems[0].entities[1] = MakeEntity(LanguageUtil.GenerateUnknownName(), Constant.ENTITY_STATION, 0, 80);
            systems[0].entities[2] = MakeEntity("Luna", Constant.ENTITY_MOON, 0, 100);
            systems[0].entities[3] = MakeEntity(LanguageUtil.GenerateUnknownName(), Constant.ENTITY_ROCKS, 0, 120);
            systems[0].entities[4] = MakeEntity(LanguageUtil.GenerateUnknownName(), Constant.ENTITY_GAS_GIANT, 0, 140);
            systems[0].entities[5] = MakeEntity(LanguageUtil.GenerateUnknownName(), Constant.ENTITY_TREASURE_CACHE, 0, 160);

            // Each new system hangs off one random system already placed, in a free grid direction
            // (0 n, 1 e, 2 s, 3 w), so the links are two-way and form a tree with no loop.
            int count = 1;
            while(count < SYSTEM_COUNT) {
                int from = random.Next(count);
                int direction = random.Next(4);
                int gx = gridX[from] + (direction == 1 ? 1 : direction == 3 ? -1 : 0);
                int gy = gridY[from] + (direction == 2 ? 1 : direction == 0 ? -1 : 0);

                if(gx * gx + gy * gy > GRID_RADIUS * GRID_RADIUS || taken[gx + GRID_RADIUS, gy + GRID_RADIUS]) {
                    continue;
                }

                taken[gx + GRID_RADIUS, gy + GRID_RADIUS] = true;
                gridX[count] = gx;
                gridY[count] = gy;
                systems[count] = MakeSystem(count, gx * GRID_X + random.Next(-3, 4), gy * GRID_Y + random.Next(-2, 3));

                switch(direction) {
                    case 0: systems[from].n = count; systems[count].s = from; break;
                    case 1: systems[from].e = count; systems[count].w = from; break;
                    case 2: systems[from].s = count; systems[count].n = from; break;
                    default: systems[from].w = count; systems[count].e = from; break;
                }
                count++;
            }

            // Collectibles lie on random bodies away from home (240 comes from caches, 242 has no map glyph, 253 from pirates)
            for(byte c = 241; c <= 252; c++) {
                if(c == 242 || c == Constant.COLLECTIBLE_PUFF) {
                    continue;
                }
                Entity body = systems[1 + random.Next(SYSTEM_COUNT - 1)].entities[0];
                while(body.map == null || body.type == Constant.ENTITY_STATION) {
                    body = systems[1 + random.Next(SYSTEM_COUNT - 1)].entities[0];
                }
                Scatter(body.map, c, true, 1);
            }

            // ResetPlayer has set the rest: petroop, story, clock, headline, no entity
            GameState.systems = systems;
            GameState.systemCount = SYSTEM_COUNT;
            GameState.location = Constant.LOCATION_SYSTEM;
            GameState.inSystem = 0;
            GameState.cosmosPosX = systems[0].x;
            GameState.cosmosPosY = systems[0].y;
            GameState.systemPosY = 32;
            GameState.lintorianSystem = 1 + random.Next(SYSTEM_COUNT - 1);
            GameState.beeboopSystem = 1 + random.Next(SYSTEM_COUNT - 1);
            GameState.chits = 1000;

            // Saved here on this task, so the file is complete when the menu sees the generation finish
            WriteUtil.GetNewSaveThread().RunSynchronously();

            int bodies = 0;
            int stations = 0;
            foreach(System system in systems) {
                foreach(Entity entity in system.entities) {
                    bodies++;
                    if(entity.type == Constant.ENTITY_STATION) {
                        stations++;
                    }
                }
            }
            GameState.cosmosReadout = SYSTEM_COUNT + " " + GameState.text.GetText("readoutSystems") + "<br/>"
                + bodies + " " + GameState.text.GetText("readoutBodies") + "<br/>"
                + stations + " " + GameState.text.GetText("readoutStations");
        }

        /// <summary> Makes a system of 2 to 8 random entities; every 25th is a wormhole so the graviton drive has targets </summary>
        ///
        private static System MakeSystem(int index, int x, int y) {
            byte type;
            if(index % 25 == 24) {
                type = Constant.SYSTEM_WORMHOLE;
            }
            else if(random.Next(6) == 0) {
                type = (byte)random.Next(17, 53); // binaries
            }
            else {
                type = SYSTEM_LOTS[random.Next(SYSTEM_LOTS.Length)];
            }

            System system = new System(LanguageUtil.GenerateUnknownName(), type, x, y, random.Next(2, 9));
            for(int i = 0; i < system.entities.Length; i++) {
                byte entityType = ENTITY_LOTS[random.Next(ENTITY_LOTS.Length)];
                // A third of the planets hold a community (town, city, metropolis or outpost)
                byte subType = entityType == Constant.ENTITY_PLANET && random.Next(3) == 0 ? (byte)random.Next(1, 5) : (byte)0;
                system.entities[i] = MakeEntity(LanguageUtil.GenerateUnknownName(), entityType, subType, 40 + i * 18 + random.Next(10));
            }
            return system;
        }

        /// <summary> Makes an entity at a random angle with its map; communities get ratings, a settlement and a petroop station </summary>
        ///
        private static Entity MakeEntity(string name, byte type, byte subType, int distance) {
            int angle = random.Next(36) * 10;
            Entity entity;

            switch(type) {
                case Constant.ENTITY_SHIP:
                    entity = new Entity(LanguageUtil.GenerateVesselName(), type, 0, distance, angle, true, 0, 0, 0);
                    break;
                case Constant.ENTITY_WORM:
                    entity = new Entity(name, type, 0, distance, angle, true, 30, 4, 100);
                    break;
                case Constant.ENTITY_WHALE:
                    entity = new Entity(name, type, 0, distance, angle, false, 20, 100, 25);
                    break;
                default:
                    entity = new Entity(name, type, subType, distance, angle);
                    break;
            }

            // Where SystemProcessing keeps orbiting bodies; pirates stay here until they pick a target
            entity.x = (int)(Math.Sin(angle * Constant.ANGLE_TO_RADIAN) * distance);
            entity.y = (int)(-Math.Cos(angle * Constant.ANGLE_TO_RADIAN) * 0.5 * distance);

            if(subType > 0) {
                entity.ratingScience = random.Next(10, 60);
                entity.ratingTourism = random.Next(10, 60);
                entity.ratingProduction = random.Next(10, 60);
            }

            if(type <= 4 || type == Constant.ENTITY_STATION) {
                GeneratePlanetMap(entity, subType > 0, subType > 0);
            }
            return entity;
        }

        /// <summary> Makes the map and tempMap of a body or station: ground rows, then air rows </summary>
        ///
        public static void GeneratePlanetMap(Entity entity, bool settlement, bool petroop) {
            switch(entity.type) {
                case Constant.ENTITY_ROCKS: entity.width = 64; entity.height = 64; break;
                case Constant.ENTITY_MOON: entity.width = 128; entity.height = 64; break;
                case Constant.ENTITY_PLANET: entity.width = 256; entity.height = 128; break;
                case Constant.ENTITY_GAS_GIANT: entity.width = 128; entity.height = 128; break;
                default: entity.width = 32; entity.height = 32; break;
            }

            byte[,] map = new byte[entity.width, entity.height];
            int half = entity.height / 2;
            entity.map = map;
            entity.tempMap = new byte[entity.width, entity.height];

            if(entity.type == Constant.ENTITY_STATION) {
                // Hull with solar panels either side and the dock where the ship arrives (bodyPos 0,0)
                for(int x = 2; x < 30; x++) {
                    for(int y = 5; y < 11; y++) {
                        if(x >= 9 && x < 23) {
                            map[x, y] = x == 9 || x == 22 || y == 5 || y == 10 ? (byte)134 : (byte)98;
                        }
                        else if(y >= 6 && y < 10) {
                            map[x, y] = x == 8 || x == 23 ? (byte)134 : (byte)65;
                        }
                    }
                }
                map[16, 8] = 104;
                return;
            }

            // Ground: a disc on each side of a sphere (moon 64x32, planet 128x64), a cluster of
            // rocks, or a few floating platforms over a gas giant
            byte baseTile = entity.type == Constant.ENTITY_PLANET ? (byte)99 : (byte)98;
            if(entity.type == Constant.ENTITY_MOON || entity.type == Constant.ENTITY_PLANET) {
                int side = entity.width / 2;
                for(int x = 0; x < entity.width; x++) {
                    for(int y = 0; y < half; y++) {
                        double dx = (x % side + 0.5 - side / 2) / (side / 2);
                        double dy = (y + 0.5 - half / 2) / (half / 2);
                        if(dx * dx + dy * dy <= 1) {
                            map[x, y] = baseTile;
                        }
                    }
                }
            }
            else {
                int blobs = entity.type == Constant.ENTITY_ROCKS ? 6 : 3;
                for(int i = 0; i < blobs; i++) {
                    int r = entity.type == Constant.ENTITY_ROCKS ? random.Next(3, 8) : 2;
                    Fill(map, baseTile, r * 2 + random.Next(entity.width - r * 4), r + random.Next(half - r * 2), r, false);
                }
            }

            // Ore patches, lakes on planets, items lying in the air layer
            for(int i = 0; i < entity.width / 4; i++) {
                Fill(map, ORES[random.Next(ORES.Length)], random.Next(entity.width), random.Next(half), random.Next(1, 4), true);
            }
            if(entity.type == Constant.ENTITY_PLANET) {
                for(int i = 0; i < 8; i++) {
                    Fill(map, 1, random.Next(entity.width), random.Next(half), random.Next(2, 6), true);
                }
                for(int x = 0; x < entity.width; x++) {
                    for(int y = half; y < entity.height; y++) {
                        map[x, y] = Tile.air;
                    }
                }
            }
            foreach(byte tile in Constant.TILE_RESOURCES.Keys) {
                if(!TileUtil.TileIsGround(tile) && random.Next(4) == 0) {
                    Scatter(map, tile, true, 4);
                }
            }

            // Trojan hives on some wild planets
            if(entity.type == Constant.ENTITY_PLANET && !settlement && random.Next(4) == 0) {
                Scatter(map, 205, false, 3);
            }

            // Streets on the front side: roads every 8 columns and 6 rows, wires between, houses
            // (121, some still empty 103) beside them
            if(settlement) {
                int blocks = entity.subType == CommunityType.minimal || entity.subType == CommunityType.outpost ? 2 : entity.subType + 1;
                int left = 64 - blocks * 4;
                int top = 32 - blocks * 3;
                for(int x = left; x <= left + blocks * 8; x++) {
                    for(int y = top; y <= top + blocks * 6; y++) {
                        if(map[x, y] == 0) {
                            continue;
                        }
                        if((x - left) % 8 == 0 || (y - top) % 6 == 0) {
                            map[x, y] = 192;
                        }
                        else if((x - left) % 8 == 4) {
                            map[x, y] = 196;
                        }
                        else if(random.Next(3) > 0) {
                            map[x, y + half] = random.Next(4) == 0 ? (byte)103 : (byte)121;
                        }
                    }
                }
            }

            if(petroop) {
                GeneratePetroopStation(map, 64 + random.Next(-40, 41), 32 + random.Next(-16, 17));
            }
        }

        /// <summary> Puts a petroop pump (ground tile 126) at x,y on a 5x3 pad of base ground with clear air above </summary>
        ///
        public static void GeneratePetroopStation(byte[,] map, int x, int y) {
            int half = map.GetLength(1) / 2;
            for(int i = x - 2; i <= x + 2; i++) {
                for(int j = y - 1; j <= y + 1; j++) {
                    map[i, j] = 98;
                    map[i, j + half] = Tile.air;
                }
            }
            map[x, y] = 126;
        }

        /// <summary> Fills an ellipse (twice as wide as high, like the screen cells) in the ground rows; onGround keeps the body's outline </summary>
        ///
        private static void Fill(byte[,] map, byte tile, int cx, int cy, int r, bool onGround) {
            for(int x = cx - r * 2; x <= cx + r * 2; x++) {
                for(int y = cy - r; y <= cy + r; y++) {
                    if(x >= 0 && x < map.GetLength(0) && y >= 0 && y < map.GetLength(1) / 2
                        && (x - cx) * (x - cx) + 4 * (y - cy) * (y - cy) <= 4 * r * r
                        && (!onGround || map[x, y] != 0)) {
                        map[x, y] = tile;
                    }
                }
            }
        }

        /// <summary> Puts the tile on count random cells over solid ground, in the air layer or the ground </summary>
        ///
        private static void Scatter(byte[,] map, byte tile, bool air, int count) {
            int half = map.GetLength(1) / 2;
            while(count > 0) {
                int x = random.Next(map.GetLength(0));
                int y = random.Next(half);
                if(map[x, y] != 0) {
                    map[x, air ? y + half : y] = tile;
                    count--;
                }
            }
        }
    }
}
