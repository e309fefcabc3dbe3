using Mimevan.Tools.Bus.Local;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSlaveDeviceDBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSlaveDeviceDBusinessService
    {
        void DeleteDevice(string param);
    }
}
