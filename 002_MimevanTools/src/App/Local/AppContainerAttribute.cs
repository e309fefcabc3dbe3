/*
 * Memberless marker attribute for classes, properties and fields, not inherited by subclasses.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public class AppContainerAttribute : Attribute
    {
    }
}
