/*
 * Marker attribute for classes, properties and fields that carries the Names and Types of
 * AppNamesAttribute; not inherited by subclasses.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public class AppBeanAttribute : AppNamesAttribute
    {
    }
}
