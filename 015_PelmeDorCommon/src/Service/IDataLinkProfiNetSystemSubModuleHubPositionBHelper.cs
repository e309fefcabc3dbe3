/*
 * Declares AddPositionList, which takes a JSON token plus a JArray named slotJArray and returns
 * nothing, the list counterpart of the PositionA helper's AddPosition.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSystemSubModuleHubPositionBHelperImpl.
    /// </summary>
    public interface IDataLinkProfiNetSystemSubModuleHubPositionBHelper
    {
        void AddPositionList(JToken addPositionListParam, JArray slotJArray);
    }
}
