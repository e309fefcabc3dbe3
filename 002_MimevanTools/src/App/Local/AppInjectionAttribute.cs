/*
 * Memberless marker attribute for properties and fields, not inherited by subclasses.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public class AppInjectionAttribute : Attribute
    {
    }
}
