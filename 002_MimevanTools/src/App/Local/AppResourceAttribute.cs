/*
 * Attribute for properties and fields with an optional Name and Description; no Inherited flag is
 * set, so it defaults to inherited.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class AppResourceAttribute : Attribute
    {
        public string Name;

        public string Description;

        public AppResourceAttribute()
        {

        }

        public AppResourceAttribute(string name)
        {
            this.Name = name;
        }
    }

}
