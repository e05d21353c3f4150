namespace Startron
{
    /// <summary>
    /// Named entity types; the values are those of Entity.type.
    /// </summary>
    class EntityType
    {
        public const short MUSHROOM = 1;
        public const short PLANET_GREEN = 2;
        public const short PLANET_BROWN = 3;
        public const short community = 3;
        public const short VT = 4;
    }
}
