using Program.Tests.GSD;

namespace Program.Tests.ProfiNet
{
    /// <summary>
    /// PelmeDor.Common.ProfiNet (015) as the P600 plug-in (022) joins it: the demo project's Resource1, opened in the
    /// stand-in host, with the GSD libraries.
    /// </summary>
    public class ProfiNetApp : GSDApp
    {
    }
}
