namespace Startron
{
    /// <summary>
    /// A cloud over a planet; y is the row (an index into the cloud limits) and big picks the glyph.
    /// </summary>
    class Cloud
    {
        public int x;
        public int y;
        public bool big;

        public Cloud(int x, int y, bool big)
        {
            this.x = x;
            this.y = y;
            this.big = big;
        }
    }
}
