/*
 * Contract for a business observer that updates a variable from a JToken parameter and returns
 * nothing.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetVariableBusinessObserverServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetVariableBusinessObserverService
    {
        void UpdateVariable(JToken param);
    }
}
