/*
 * Maps the reporter interface's Task property onto the page's own Task.
 */
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.Remoter
{
    public partial class DeviceScanPage:ITTReporter
    {
        object ITTReporter.Task { get => Task; set => Task = value; }
    }
}
