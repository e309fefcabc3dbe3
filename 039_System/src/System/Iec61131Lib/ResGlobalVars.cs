using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    // Global variables which cannot be changed by tasks, cf the PROGRAM attribute.
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public class ResGlobalVars : Attribute
    {
        /// <summary>
        /// A marker with no data.
        /// </summary>
        public ResGlobalVars() { }
    }
}
