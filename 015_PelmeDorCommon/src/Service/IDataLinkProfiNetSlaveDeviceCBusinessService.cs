using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSlaveDeviceCBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSlaveDeviceCBusinessService
    {
        string AddDevice(JToken param);
    }
}
