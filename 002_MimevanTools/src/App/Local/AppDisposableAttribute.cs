/*
 * Memberless marker attribute for classes and methods, not inherited by subclasses.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false)]
    public class AppDisposableAttribute : Attribute
    {
    }
}
