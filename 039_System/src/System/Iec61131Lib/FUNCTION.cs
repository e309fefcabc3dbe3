using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    // A FUNCTION is an "instanceless" function, ie, the containing class has no instance variables.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    [Eclr.SkipAttribute]
    public class FUNCTION : Attribute
    {
        private string m_sIecType;
        private bool isInline;

        public FUNCTION(string sIecType) { m_sIecType = sIecType; }
        public string IecType { get { return m_sIecType; } }
        /// <summary>
        /// IsInline is false unless it is set as a named argument.
        /// </summary>
        public bool IsInline { get { return isInline; } set { isInline = value; } }
    }
}
