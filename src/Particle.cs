namespace Startron
{
    /// <summary>
    /// A particle moving one cell a tick in dir (0-7), or a still engine trail when dir is 8.
    /// lowColour is shown for the last ticks of a trail.
    /// </summary>
    class Particle
    {
        public byte dir;
        public int x;
        public int y;
        public int ticks;
        public short colour;
        public short lowColour;

        public Particle(byte dir, int x, int y, int ticks, short colour)
        {
            Initialise(dir, x, y, ticks, colour);
        }

        public void Initialise(byte dir, int x, int y, int ticks, short colour)
        {
            this.dir = dir;
            this.x = x;
            this.y = y;
            this.ticks = ticks;
            this.colour = colour;
            lowColour = (short)(colour >= 9 ? colour - 8 : 8);
        }
    }
}
