using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    // The outermost scope for the program.
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class RESOURCE : Attribute
    {
        /// <summary>
        /// A marker with no data.
        /// </summary>
        public RESOURCE() { }
    }
}
