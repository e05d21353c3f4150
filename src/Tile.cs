namespace Startron
{
    /// <summary>
    /// Named tile ids. The damage ids share the byte range with GameState.damages.
    /// </summary>
    class Tile
    {
        public const byte emptiness = 0;
        public const byte air = 15;

        public const byte COSMOS_DRIVE = 1;
        public const byte SYSTEM_DRIVE = 2;
        public const byte COMMS = 3;
        public const byte TELEPOPPER = 4;
    }
}
