/*
 * Declares AddHub, which takes addHubParam and hubJToken as JSON tokens and returns nothing, so
 * unlike SubModuleHubA's AddHub no string comes back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSystemSubModuleHubAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSystemSubModuleHubAService
    {
        void AddHub(JToken addHubParam, JToken hubJToken);
    }
}
