using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// Siemens variable checks; timers (T) and counters (C) take a group an address.
    /// </summary>
    [AppController("/Business/PLC/Siemens")]
    public class SiemensPLCVariableCheckBusinessController : PLCVariableCheckBusinessController
    {
        protected override bool GroupsByAddress(string storageArea) => storageArea == "T" || storageArea == "C";
    }
}
