using Mimevan.Tools.Bus.Local;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPortSubModuleDBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetPortSubModuleDBusinessService
    {
        void DeleteModule(string param);
    }
}
