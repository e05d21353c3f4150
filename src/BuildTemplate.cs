namespace Startron
{
    /// <summary>
    /// A buildable or repairable tile and its cost; each row of resources is { resource id, amount }.
    /// </summary>
    class BuildTemplate
    {
        public byte tile;
        public byte[,] resources;

        public BuildTemplate(byte tile, byte[,] resources)
        {
            this.tile = tile;
            this.resources = resources;
        }
    }
}
