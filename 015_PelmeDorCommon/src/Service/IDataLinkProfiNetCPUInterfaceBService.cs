/*
 * Declares DeleteInterfaceList, a void operation whose only argument is one string. The signature
 * gives the caller no result to check.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetCPUInterfaceBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetCPUInterfaceBService
    {
        void DeleteInterfaceList(string param);
    }
}
