using System.Drawing;

namespace PelmeDor.P700
{
    /// <summary>
    /// The plug-in's menu and page images; the images themselves are missing, so each is a blank
    /// placeholder.
    /// </summary>
    internal static class P700HardwareResource
    {
        internal static Bitmap Add => new Bitmap(16, 16);

        internal static Bitmap Checked => new Bitmap(16, 16);

        internal static Bitmap Machine => new Bitmap(16, 16);

        internal static Bitmap NetworkCard => new Bitmap(16, 16);

        internal static Bitmap PU710 => new Bitmap(64, 64);

        internal static Bitmap Search => new Bitmap(16, 16);
    }
}
