/*
 * Declares DeletePortByParentId, a void operation that takes a single string. The caller receives
 * no count or status back from the call.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetCPUETHPortBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetCPUETHPortBService
    {
        void DeletePortByParentId(string param);
    }
}
