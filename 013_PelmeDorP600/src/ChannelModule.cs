/*
 * Supplies a module code, computed as the runtime hash code of the fixed string "P600Channel".
 */
using System.Runtime;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.XML;

namespace PelmeDor.P600
{
    public static class ChannelModule
    {
        public static int GetCode()
        {
            return "P600Channel".GetHashCode();
        }
    }
}
