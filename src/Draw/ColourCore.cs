namespace Startron.Draw
{
    /// <summary>
    /// Console colours named by their use in the interface
    /// </summary>
    enum ColourCore : short
    {
        darkBlue = 1,
        cursor = 1,
        warning = 4,
        good = 9,
        highlight = 14
    }
}
