using System;
using System.IO;

namespace Program.Tests.GSD
{
    /// <summary>
    /// The GSD libraries (083, 006) as the P600 plug-in (022) joins them: the demo project's Resource1, opened in the
    /// stand-in host; the GSD library starts empty, as on a new machine.
    /// </summary>
    public class GSDApp : AddInHost
    {
        public static string DataDirectory => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GSD", "Data");

        public GSDApp() : base("P600")
        {
        }

        /// <summary>
        /// The resource's folder.
        /// </summary>
        public string Folder => ResourcePath;
    }
}
