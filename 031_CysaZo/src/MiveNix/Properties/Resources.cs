using System.Drawing;

namespace MiveNix.Properties
{
    /// <summary>
    /// The launcher's image resources; the banner image is missing and a blank placeholder stands in.
    /// </summary>
    internal static class Resources
    {
        internal static Image SytavikPurpose
        {
            get { return new Bitmap(637, 82); }
        }
    }
}
