namespace Startron
{
    /// <summary>
    /// Community sizes of a planet, held in Entity.subType.
    /// </summary>
    class CommunityType
    {
        public const byte minimal = 0;
        public const byte town = 1;
        public const byte city = 2;
        public const byte metropolis = 3;
        public const byte outpost = 4;
    }
}
