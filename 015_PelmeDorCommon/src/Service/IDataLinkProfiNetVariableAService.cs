/*
 * Contract for adding variables, either a whole JArray at once or one JToken, each passed
 * alongside a separate parameter token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetVariableAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetVariableAService
    {
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);
        /// <summary>
        /// Single-variable counterpart of AddVariableList, taking one token instead of an array.
        /// </summary>
        void AddVariable(JToken addVariableParam, JToken variableJToken);
    }
}
