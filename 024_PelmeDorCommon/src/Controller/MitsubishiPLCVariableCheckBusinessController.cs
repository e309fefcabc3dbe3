using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// Mitsubishi variable checks; every storage area groups by the gap between addresses.
    /// </summary>
    [AppController("/Business/PLC/Mitsubishi")]
    public class MitsubishiPLCVariableCheckBusinessController : PLCVariableCheckBusinessController
    {
        protected override bool GroupsByAddress(string storageArea) => false;
    }
}
