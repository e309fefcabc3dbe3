/*
 * One-method service contract: GetHub takes a string and returns a Newtonsoft JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSystemSubModuleHubHelperImpl.
    /// </summary>
    public interface IDataLinkProfiNetSystemSubModuleHubHelper
    {
        /// <summary>
        /// This declaration fixes neither the string's format nor the returned token's shape.
        /// </summary>
        JToken GetHub(string param);
    }
}
