// Stand-in for the Windows Media Player COM library (WMPLib), which cannot be had off Windows.
// It keeps only what Game.cs tells it (the URL, playing or stopped, loop) and plays no sound.
namespace WMPLib
{
    /// <summary>The player's transport controls: play and stop.</summary>
    public class IWMPControls
    {
        public bool playing;

        public void play() { playing = true; }

        public void stop() { playing = false; }
    }

    /// <summary>The player's settings: the modes set through setMode, such as "loop".</summary>
    public class IWMPSettings
    {
        public bool loop;

        public void setMode(string mode, bool value)
        {
            if (mode == "loop")
            {
                loop = value;
            }
        }
    }

    public interface WindowsMediaPlayer
    {
        string URL { get; set; }
        IWMPControls controls { get; }
        IWMPSettings settings { get; }
    }

    public class WindowsMediaPlayerClass : WindowsMediaPlayer
    {
        public string URL { get; set; }
        public IWMPControls controls { get; } = new IWMPControls();
        public IWMPSettings settings { get; } = new IWMPSettings();
    }
}
