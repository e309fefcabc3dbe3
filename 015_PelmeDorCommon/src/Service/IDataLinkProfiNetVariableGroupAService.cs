/*
 * Contract for adding variable groups, either as a JArray or as one JToken, each passed with a
 * separate parameter token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetVariableGroupAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetVariableGroupAService
    {
        void AddGroupList(JToken addGroupListParam, JArray groupJArray);
        /// <summary>
        /// Single-group counterpart of AddGroupList.
        /// </summary>
        void AddGroup(JToken addGroupParam, JToken groupJToken);
    }
}
