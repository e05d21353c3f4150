namespace Startron
{
    /// <summary>
    /// A growing ring around a star; the radius starts at 0.
    /// </summary>
    class CoronaParticle
    {
        public int x;
        public int y;
        public float radius;
        public int ticks;
        public short colour;

        public CoronaParticle(int x, int y, int ticks, short colour)
        {
            Initialise(x, y, ticks, colour);
        }

        public void Initialise(int x, int y, int ticks, short colour)
        {
            this.x = x;
            this.y = y;
            this.ticks = ticks;
            this.colour = colour;
            radius = 0;
        }
    }
}
