/*
 * Field or parameter attribute storing an IEC type name given at construction and returning it
 * unchanged through IecType.
 */
using System;

namespace System.Iec61131Lib
{
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public class VAR_EXTERNAL : Attribute
    {
        string m_sIecType;
        
        public VAR_EXTERNAL(string sIecType)
        {
            m_sIecType = sIecType;
        }

        public string IecType { get { return m_sIecType; } }
    }
}
