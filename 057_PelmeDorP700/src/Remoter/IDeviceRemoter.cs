using Newtonsoft.Json.Linq;
using PelmeDor.Common.ProfiNet.Local;
using PelmeDor.P700.CPU.Local;
using PelmeDor.P700.MBS.Local;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// Reads device details remotely.
    /// </summary>
    public interface IDeviceRemoter
    {
        JToken GetDevice(JToken param);
    }
}
