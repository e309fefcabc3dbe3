using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    // A PROGRAM, cf, FUNCTION, always has its memory tied to where the tasks reference it from.
    // This means that the memory layout of the containing class is different for each task running
    // the program.
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class PROGRAM : Attribute
    {
        /// <summary>
        /// A marker with no data.
        /// </summary>
        public PROGRAM()
        {
        }
    }
}
