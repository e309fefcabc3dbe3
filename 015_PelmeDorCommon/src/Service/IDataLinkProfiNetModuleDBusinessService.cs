using Mimevan.Tools.Bus.Local;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetModuleDBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetModuleDBusinessService
    {
        void DeleteModule(string param);
    }
}
