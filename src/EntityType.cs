namespace Startron
{
    /// <summary>
    /// Named entity types; the values are those of Entity.type.
    /// </summary>
    class EntityType
    {
        public const short ROCKS = 1;
        public const short MOON = 2;
        public const short PLANET = 3;
        public const short GAS_GIANT = 4;
    }
}
