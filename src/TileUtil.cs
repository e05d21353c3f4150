namespace Startron {
    class TileUtil {

        /// <summary> Gets the resource for the specified tile </summary>
        /// 
        public static byte GetResourceFromTile(byte tile) {
            if(Constant.TILE_RESOURCES.TryGetValue(tile, out byte resource)) {
                return resource;
            }
            else {
                return 0;
            }
        }

        /// <summary> Gets the tile for the specified resource </summary>
        /// 
        public static byte GetTileFromResource(byte resource) {
            if(Constant.RESOURCE_TILES.TryGetValue(resource, out byte tile)) {
                return tile;
            }
            else {
                return 0;
            }
        }

        /// <summary> Adds a tile to an entity </summary>
        /// 
        public static void AddTile(Entity entity, int tileX, int tileY, byte type) {

            // Records the changed position so the superstructure check can look around it later.
            GameState.checkForSuperStructureX = tileX;
            GameState.checkForSuperStructureY = tileY;

            // cosmetic tiles go on the ground
            if(TileIsGround(type))
                entity.map[tileX, tileY] = type;

            // functional tiles go in the middle
            else
                entity.map[tileX, tileY + entity.height / 2] = type;
        }

        /// <summary> Deconstructs the tile from an entity </summary>
        /// 
        public static void DeconstructTile(Entity entity, int tileX, int tileY, bool giveResourcesToPlayer) {

            GameState.checkForSuperStructureX = tileX;
            GameState.checkForSuperStructureY = tileY;

            // Looks at the functional layer first; only when it is empty (0, 15 or 17) is the
            // ground tile removed.
            switch(entity.map[tileX, tileY + entity.height / 2]) {
                case 0:
                case 15:
                case 17:
                    switch(entity.type) {

                        case Constant.ENTITY_PLANET: // (a planet)
                            // A planet ground tile of 0, 15 or 17 is treated as empty, so nothing
                            // is given or replaced.
                            if(entity.map[tileX, tileY] != 0 && entity.map[tileX, tileY] != 15 && entity.map[tileX, tileY] != 17) { // don't deconstruct road on empty space
                                if(giveResourcesToPlayer) InventoryUtil.Give(GameState.inventory, GetResourceFromTile(entity.map[tileX, tileY]));
                                // Planets and moons are refilled with a base tile (99 or 98)
                                // instead of being cleared to 0.
                                AddTile(entity, tileX, tileY, 99);
                            }
                            break;

                        case Constant.ENTITY_MOON: // (a moon)
                            if(entity.map[tileX, tileY] != 0 && entity.map[tileX, tileY] != 15 && entity.map[tileX, tileY] != 17) { // don't deconstruct road on empty space
                                if(giveResourcesToPlayer) InventoryUtil.Give(GameState.inventory, GetResourceFromTile(entity.map[tileX, tileY]));
                                AddTile(entity, tileX, tileY, 98);
                            }
                            break;

                        default: // (other bodies)
                            if(giveResourcesToPlayer) InventoryUtil.Give(GameState.inventory, GetResourceFromTile(entity.map[tileX, tileY]));
                            AddTile(entity, tileX, tileY, Tile.emptiness);
                            break;

                    }
                    break;
                
                default:
                    // Tiles 240 and above are collectibles and are never removed or given; only a
                    // warning is shown.
                    if(entity.map[tileX, tileY + entity.height / 2] >= 240) {
                        GameUtil.SetMessage(GameState.text.GetText("collectibleWarning"));
                    }
                    else {
                        if(giveResourcesToPlayer) InventoryUtil.Give(GameState.inventory, GetResourceFromTile(entity.map[tileX, tileY + entity.height / 2]));
                        // On planets a removed functional tile becomes 15 rather than 0, matching
                        // the empty values used elsewhere.
                        if(entity.type != Constant.ENTITY_PLANET) {
                            entity.map[tileX, tileY + entity.height / 2] = Tile.emptiness;
                        }
                        else {
                            entity.map[tileX, tileY + entity.height / 2] = Tile.air;
                        }
                    }
                    break;
            }
        }

        // clears monorail and road tiles near specified tile
        // used when deconstructing space station support structures like the drive, power plant, supply stations, etc.
        public static void ClearSupply(Entity entity, int tileX, int tileY) {
            // Scans a 17 by 17 square centred on the tile; cells outside the map are skipped.
            for(int x = tileX-8; x <= tileX+8; x++) {
                for(int y = tileY-8; y <= tileY+8; y++) {
                    // The last column and row are excluded by the -1 bounds, so edge tiles are
                    // never cleared.
                    if(x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) {
                        // clears on, off, consume, and produce monorails
                        if(entity.map[x, y] >= 185 && entity.map[x, y] <= 191) {
                            // Monorail variants 185-191 revert to plain 184, roads 193-195 to 192
                            // and wires 197-203 to 196, dropping their active state.
                            entity.map[x, y] = 184;
                        }
                        // clears on, off, and link roads
                        else if(entity.map[x, y] >= 193 && entity.map[x, y] <= 195) {
                            entity.map[x, y] = 192;
                        }
                        // clears on, off, consume, and produce wires
                        else if(entity.map[x, y] >= 197 && entity.map[x, y] <= 203) {
                            entity.map[x, y] = 196;
                        }
                    }
                }
            }
        }

        // clears monorail and road tiles near specified tile in the temp map
        // used when deconstructing space station support structures like the drive, power plant, supply stations, etc.
        public static void ClearTempSupply(Entity entity, int tileX, int tileY) {
            // Same as ClearSupply but applied to tempMap, the working copy used by the adjacency
            // checks below.
            for(int x = tileX-8; x <= tileX+8; x++) {
                for(int y = tileY-8; y <= tileY+8; y++) {
                    if(x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) {
                        // clears on, off, consume, and produce monorails
                        if(entity.tempMap[x, y] >= 185 && entity.tempMap[x, y] <= 191) {
                            entity.tempMap[x, y] = 184;
                        }
                        // clears on, off, and link roads
                        else if(entity.tempMap[x, y] >= 193 && entity.tempMap[x, y] <= 195) {
                            entity.tempMap[x, y] = 192;
                        }
                        // clears on, off, consume, and produce wires
                        else if(entity.tempMap[x, y] >= 197 && entity.tempMap[x, y] <= 203) {
                            entity.tempMap[x, y] = 196;
                        }
                    }
                }
            }
        }

        public static bool TileIsEmpty(byte type) {
            return type == 0 || type == 15 || type == 17;
        }

        public static bool TileIsMinable(byte type) {
            // Minable tiles are 2-31 excluding 11 and 15-17.
            return type > 1 && type != 11 && !(type >= 15 && type <= 17) && type < 32;
        }

        public static bool TileIsGround(byte type) {
            return !(type >= 32 && type <= 46) && !(type >= 64 && type <= 65) && type != 94 && type != 95 && type != 103 &&
                   type != 105 && type != 106 && type != 109 && type != 110 && type != 111 && type != 121 && type != 122 &&
                   type != 123 && type != 124 && type != 125 && type != 128 && type != 129 && type != 130 && type != 131 &&
                   type != 132 && type != 133 && type != 134 && type != 135 && type != 136 && type != 137 && type != 138 &&
                   type != 139 && type != 140 && type != 141 && type != 142 && type != 143 && type != 144 && type != 204 &&
                   !(type >= 212 && type <= 217);
        }

        public static bool RequiresGround(byte type) {
            return !(type >= 112 && type <= 119) && !(type >= 184 && type <= 203);
        }

        public static bool ConnectsRoad(byte type) {
            return type == 94 || type == 103 || type == 105 || type == 106 || type == 107 || type == 108 || type == 109 || type == 111 || 
                   (type >= 121 && type <= 124) || (type >= 184 && type <= 195);
        }
        public static bool ConnectsWire(byte type) {
            return type == 105 || type == 106 || type == 107 || type == 108 || type == 109 || type == 110 || type == 111 || (type >= 122 && type <= 125) ||
                   (type >= 196 && type <= 203);
        }

        /// <summary> Whether the tile is a monorail or road, which link to their neighbours </summary>
        public static bool IsConnector(byte type) {
            return type >= 184 && type <= 195;
        }

        /// <summary> Whether the tile is a wire, which links to its neighbours </summary>
        public static bool IsConnectorWire(byte type) {
            return type >= 196 && type <= 203;
        }

        public static bool IsAdjacentToPopulatedRoad(Entity entity, int x, int y) {
            // Checks the four neighbours in tempMap for an active road (193-195) or active
            // monorail (185-191); bare 192 and 184 do not count.
            if(x > 0 && entity.tempMap[x-1, y] >= 193 && entity.tempMap[x-1, y] <= 195) return true;
            if(x < entity.width-1 && entity.tempMap[x+1, y] >= 193 && entity.tempMap[x+1, y] <= 195) return true;
            if(y > 0 && entity.tempMap[x, y-1] >= 193 && entity.tempMap[x, y-1] <= 195) return true;
            if(y < entity.height-1 && entity.tempMap[x, y+1] >= 193 && entity.tempMap[x, y+1] <= 195) return true;
            if(x > 0 && entity.tempMap[x-1, y] >= 185 && entity.tempMap[x-1, y] <= 191) return true;
            if(x < entity.width-1 && entity.tempMap[x+1, y] >= 185 && entity.tempMap[x+1, y] <= 191) return true;
            if(y > 0 && entity.tempMap[x, y-1] >= 185 && entity.tempMap[x, y-1] <= 191) return true;
            if(y < entity.height-1 && entity.tempMap[x, y+1] >= 185 && entity.tempMap[x, y+1] <= 191) return true;
            return false;
        }

        /// <summary>
        /// minWire sets the lowest wire value that counts, so the caller picks which wire states
        /// qualify; the upper bound is always 203.
        /// </summary>
        public static bool IsAdjacentToWire(byte minWire, Entity entity, int x, int y) {
            if(x > 0 && entity.tempMap[x-1, y] >= minWire && entity.tempMap[x-1, y] <= 203) return true;
            if(x < entity.width-1 && entity.tempMap[x+1, y] >= minWire && entity.tempMap[x+1, y] <= 203) return true;
            if(y > 0 && entity.tempMap[x, y-1] >= minWire && entity.tempMap[x, y-1] <= 203) return true;
            if(y < entity.height-1 && entity.tempMap[x, y+1] >= minWire && entity.tempMap[x, y+1] <= 203) return true;
            return false;
        }

        public static bool IsLesserMonorail(Entity entity, int x, int y, byte monorail) {
            // Like the other Is checks, treats the last column and row as out of bounds and
            // returns false there.
            return (x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) && (entity.tempMap[x, y] >= 184 && entity.tempMap[x, y] < monorail);
        }

        public static bool IsMonorail(Entity entity, int x, int y) {
            return (x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) && (entity.tempMap[x, y] >= 184 && entity.tempMap[x, y] <= 191);
        }

        public static bool IsLesserRoad(Entity entity, int x, int y, byte road) {
            return (x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) && (entity.tempMap[x, y] >= 192 && entity.tempMap[x, y] < road);
        }

        public static bool IsRoad(Entity entity, int x, int y) {
            return (x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) && (entity.tempMap[x, y] >= 192 && entity.tempMap[x, y] <= 195);
        }

        public static bool IsLesserWire(Entity entity, int x, int y, byte wire) {
            return (x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) && (entity.tempMap[x, y] >= 196 && entity.tempMap[x, y] < wire);
        }

        public static bool IsWire(Entity entity, int x, int y) {
            return (x >= 0 && x < entity.width-1 && y >= 0 && y < entity.height-1) && (entity.tempMap[x, y] >= 196 && entity.tempMap[x, y] <= 203);
        }

        /// <summary> Determines whether a specifed section of a map matches a pattern </summary>
        /// 
        public static bool CheckForSuperStructure(byte[,] map, byte[,] pattern, int x, int y) {
            
            int mapWidth = map.GetLength(0);
            int mapHeight = map.GetLength(1);
            int patternWidth = pattern.GetLength(1);
            int patternHeight = pattern.GetLength(0);

            // The pattern is indexed [j, i], so its first dimension is rows and its second columns.
            for(int i = 0; i < patternWidth; i++) {
                for(int j = 0; j < patternHeight; j++) {

                    // make sure we don't go out of bounds
                    if(x+i < 0 || x+i >= mapWidth || y+j < 0 || y+j >= mapHeight) {
                        return false;
                    }

                    bool match = false;

                    // 254 and 255 are wildcard values in patterns, and 184, 192 and 196 match any
                    // variant of their family, so those literal tiles cannot be matched exactly.
                    if(pattern[j, i] == 254) { // any resource provider
                        if(map[x+i, y+j] == 98 || map[x+i, y+j] == 99) {
                            match = true;
                        }
                    }
                    else if(pattern[j, i] == 255) { // any empty tile
                        if(map[x+i, y+j] == 0 || map[x+i, y+j] == 15 || map[x+i, y+j] == 17) {
                            match = true;
                        }
                    }
                    else if(pattern[j, i] == 196) { // any wire
                        if((map[x+i, y+j] == 196 || map[x+i, y+j] == 197 || map[x+i, y+j] == 198 || map[x+i, y+j] == 199 || map[x+i, y+j] == 200 || map[x+i, y+j] == 201 || map[x+i, y+j] == 202 || map[x+i, y+j] == 203)) {
                            match = true;
                        }
                    }
                    else if(pattern[j, i] == 192) { // any road
                        if((map[x+i, y+j] == 192 || map[x+i, y+j] == 193 || map[x+i, y+j] == 194 || map[x+i, y+j] == 195)) {
                            match = true;
                        }
                    }
                    else if(pattern[j, i] == 184) { // any monorail
                        if((map[x+i, y+j] == 184 || map[x+i, y+j] == 185 || map[x+i, y+j] == 186 || map[x+i, y+j] == 187 ||
                            map[x+i, y+j] == 188 || map[x+i, y+j] == 189 || map[x+i, y+j] == 190 || map[x+i, y+j] == 191)) {
                            match = true;
                        }
                    }
                    else if(map[x+i, y+j] == pattern[j, i]) {
                        match = true;
                    }

                    if(!match) {
                        return false;
                    }
                }
            }
            return true;
        }
    }

}
