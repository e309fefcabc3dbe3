/*
 * Declares DeleteHubByParentId, one string in and nothing out, the same signature as SubModuleHubB
 * under a separate interface.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSystemSubModuleHubBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSystemSubModuleHubBService
    {
        void DeleteHubByParentId(string param);
    }
}
