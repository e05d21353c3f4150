namespace Startron.Draw
{
    /// <summary>
    /// Box colours that GeneralDrawUtil.DrawBox draws in their own style
    /// </summary>
    enum BoxStyle : short
    {
        black = 0,
        blue = 1,
        rounded = 6
    }
}
