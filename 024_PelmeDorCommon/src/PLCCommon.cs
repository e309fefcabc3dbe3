/*
 * Holds the PLC brand names as string constants and a module code derived from the text "PLC".
 */
using System;
using System.Windows.Forms;

using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.CSS;
using Mimevan.Tools.App;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using SYRITIALib;

using TorvoLin;
using TorvoLin.Common;
using TorvoLin.Common.TATK;


namespace PelmeDor.Common {
    public class PLCDeviceBrandEnum {
        public const String Siemens = "Siemens";
        public const String Mitsubishi = "Mitsubishi";
    }

    public static class PLCModule {
        public static int GetCode() {
            // String.GetHashCode is not promised to match across .NET runtimes or processes, so
            // this code is only comparable within one run.
            return "PLC".GetHashCode();
        }
    }
}
