/*
 * Declares AddPosition for a single JSON token with no return value; the PositionB helper declares
 * the list form, AddPositionList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSystemSubModuleHubPositionAHelperImpl.
    /// </summary>
    public interface IDataLinkProfiNetSystemSubModuleHubPositionAHelper
    {
        void AddPosition(JToken param);
    }
}
