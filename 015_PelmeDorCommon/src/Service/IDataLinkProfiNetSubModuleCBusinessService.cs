using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSubModuleCBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSubModuleCBusinessService
    {
        string AddModule(JToken param);
    }
}
