namespace Startron
{
    /// <summary>
    /// A wall texture of a 3-D map: its image and the depth buffer its faces go into.
    /// </summary>
    class Texture
    {
        public byte bufferType;
        public short[,] image;

        public Texture(byte bufferType, short[,] image)
        {
            this.bufferType = bufferType;
            this.image = image;
        }
    }
}
