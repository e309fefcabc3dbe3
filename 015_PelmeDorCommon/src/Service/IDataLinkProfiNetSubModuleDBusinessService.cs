using Mimevan.Tools.Bus.Local;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSubModuleDBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSubModuleDBusinessService
    {
        void DeleteModule(string param);
    }
}
