/*
 * Memberless marker attribute for classes only, not inherited by subclasses.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AppPoolAttribute : Attribute
    {
    }
}
