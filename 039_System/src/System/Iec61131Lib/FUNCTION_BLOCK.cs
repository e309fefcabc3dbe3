using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    // A FUNCTION_BLOCK is a combination of a class and a function, ie,
    // a program/function-block has both a number of instance variables (its class memory), as
    // well as being accessed without a reference thru the program, as a global function.
    // This construct is usually referrred to as a function block instance.
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class FUNCTION_BLOCK : Attribute
    {
        /// <summary>
        /// A marker with no data.
        /// </summary>
        public FUNCTION_BLOCK() { }
    }
}
