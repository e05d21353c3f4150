namespace Startron
{
    /// <summary>
    /// Ship addon ids, held in GameState.addons.
    /// </summary>
    class AddonType
    {
        public const byte GRABBER = 1;
        public const byte WORMHOLE_DRIVE = 2;
    }
}
