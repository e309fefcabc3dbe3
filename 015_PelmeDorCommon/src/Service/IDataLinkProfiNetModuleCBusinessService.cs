using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetModuleCBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetModuleCBusinessService
    {
        string AddModule(JToken param);
    }
}
