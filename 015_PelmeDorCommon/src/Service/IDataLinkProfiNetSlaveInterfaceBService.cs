/*
 * Declares DeleteInterfaceByParentId, taking one string and returning nothing, the same shape as
 * DeletePortByParentId in the SlaveETHPortB contract.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using NLog.Fluent;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSlaveInterfaceBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSlaveInterfaceBService
    {
        void DeleteInterfaceByParentId(string param);
    }
}
