/*
 * Declares a hook that runs before a variable group changes. BeforeChange receives the old group
 * as a JToken and, through ref parameters, can replace the incoming VariableGroup or set Cancel.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using TorvoLin;

namespace PelmeDor.Common.Observers
{
    /// <summary>
    /// Declared from its implementation ProfiNetVariableGroupHubObserverImpl.
    /// </summary>
    public interface IProfiNetVariableGroupHubObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
