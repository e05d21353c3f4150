namespace Startron {
    /// <summary> Works on inventories of 32 rows: resource id, amount, items received since the last affirm, affirmed rate </summary>
    class InventoryUtil {

        /// <summary> Gives an amount of a resource, in its own row or else the first empty one; resource 0 is nothing </summary>
        ///
        public static void Give(short[,] inventory, byte resource, short amount = 1) {
            if(resource == 0) {
                return;
            }

            int row = FindRow(inventory, resource);
            if(row == -1) {
                row = FindRow(inventory, 0);

                // The hold is full
                if(row == -1) {
                    return;
                }

                inventory[row, 0] = resource;
                inventory[row, 1] = 0;
            }
            inventory[row, 1] += amount;
        }

        /// <summary> Takes an amount of a resource; a row that runs out is emptied </summary>
        ///
        public static void Take(short[,] inventory, byte resource, short amount = 1) {
            int row = FindRow(inventory, resource);
            if(row == -1) {
                return;
            }

            inventory[row, 1] -= amount;
            if(inventory[row, 1] <= 0) {
                inventory[row, 0] = 0;
                inventory[row, 1] = 0;
            }
        }

        /// <summary> Gets how much of a resource is held </summary>
        ///
        public static int GetAmount(short[,] inventory, byte resource) {
            int amount = 0;
            for(int i = 0; i < inventory.GetLength(0); i++) {
                if(inventory[i, 0] == resource && inventory[i, 1] > 0) {
                    amount += inventory[i, 1];
                }
            }
            return amount;
        }

        /// <summary> Whether any of a resource is held </summary>
        ///
        public static bool Contains(short[,] inventory, byte resource) {
            return GetAmount(inventory, resource) > 0;
        }

        /// <summary> Starts counting received items again </summary>
        ///
        public static void ResetRates(short[,] inventory) {
            for(int i = 0; i < inventory.GetLength(0); i++) {
                inventory[i, 2] = 0;
            }
        }

        /// <summary> Counts one more item of a resource received </summary>
        ///
        public static void IncreaseRate(short[,] inventory, byte resource) {
            int row = FindRow(inventory, resource);
            if(row != -1) {
                inventory[row, 2]++;
            }
        }

        /// <summary> Keeps the items received since the last affirm as the rate </summary>
        ///
        public static void AffirmRates(short[,] inventory) {
            for(int i = 0; i < inventory.GetLength(0); i++) {
                inventory[i, 3] = inventory[i, 2];
            }
        }

        /// <summary> Catches an entity's stock up by its rates times the factor </summary>
        ///
        public static void ApplyRates(Entity entity, float factor) {
            for(int i = 0; i < entity.inventory.GetLength(0); i++) {
                if(entity.inventory[i, 0] > 0) {
                    entity.inventory[i, 1] += (short)(entity.inventory[i, 3] * factor);
                }
            }
        }

        /// <summary> Gets the row holding a resource (0 finds an empty row), or -1 </summary>
        ///
        private static int FindRow(short[,] inventory, byte resource) {
            for(int i = 0; i < inventory.GetLength(0); i++) {
                if(inventory[i, 0] == resource || (resource == 0 && inventory[i, 1] <= 0)) {
                    return i;
                }
            }
            return -1;
        }
    }
}
