/*
 * Declares a hook that runs before a variable changes. BeforeChange receives the old variable as a
 * JToken and, through ref parameters, can swap the new Variable or set Cancel.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using SYRITIALib;
using TorvoLin;
using System.Diagnostics;

namespace PelmeDor.Common.Observers
{
    /// <summary>
    /// Declared from its implementation ProfiNetVariableObserverImpl.
    /// </summary>
    public interface IProfiNetVariableObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
