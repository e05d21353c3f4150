namespace Startron
{
    /// <summary>
    /// A slide of the intro: up to three images shown by mode, three lines of text, and how many
    /// 100 ms frames it stays.
    /// </summary>
    class IntroSlide
    {
        public byte mode;
        public short displayFor;
        public bool hasImage1;
        public bool hasImage2;
        public bool hasImage3;
        public short[,] image1;
        public short[,] image2;
        public short[,] image3;
        public string topLine;
        public string middleLine;
        public string bottomLine;

        public IntroSlide(byte mode, short displayFor, string topLine, string middleLine, string bottomLine, short[,] image1 = null, short[,] image2 = null, short[,] image3 = null)
        {
            this.mode = mode;
            this.displayFor = displayFor;
            this.topLine = topLine;
            this.middleLine = middleLine;
            this.bottomLine = bottomLine;
            this.image1 = image1;
            this.image2 = image2;
            this.image3 = image3;
            hasImage1 = image1 != null;
            hasImage2 = image2 != null;
            hasImage3 = image3 != null;
        }
    }
}
