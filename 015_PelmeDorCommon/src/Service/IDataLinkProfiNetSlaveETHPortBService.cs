/*
 * Declares DeletePortByParentId, which takes one string and returns nothing; the Interface, Hub
 * and SystemSubModuleHub B contracts declare matching ByParentId deletions.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Fluent;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSlaveETHPortBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSlaveETHPortBService
    {
        void DeletePortByParentId(string param);
    }
}
