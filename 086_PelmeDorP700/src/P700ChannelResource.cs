using System.Drawing;

namespace PelmeDor.P700
{
    /// <summary>
    /// The channel module's menu images; the images themselves are missing, so each is a blank
    /// placeholder.
    /// </summary>
    internal static class P700ChannelResource
    {
        internal static Bitmap Add => new Bitmap(16, 16);

        internal static Bitmap Delete => new Bitmap(16, 16);

        internal static Bitmap List => new Bitmap(16, 16);

        internal static Bitmap Machine => new Bitmap(16, 16);
    }
}
