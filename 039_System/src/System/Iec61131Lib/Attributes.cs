using System;
using Eclr;
using System.Iec61131Lib;

namespace System.Iec61131Lib
{
    /// <summary>
    /// These attributes only carry IEC type names for IEC 61131-3 parameter and field mapping and
    /// hold no logic.
    /// </summary>
    [SkipAttribute]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class TASK : Attribute
    {
        public TASK()
        {
        }
    }


    /// <summary>
    /// Specifies the input type of a method parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    [SkipAttribute]
    public class VAR_INPUT : Attribute
    {
        private string m_sIecType;
        private bool m_bIsByReference;

        /// <summary>
        /// For the named form VAR_INPUT(dataType = ..., inlineAllowed = ...).
        /// </summary>
        public VAR_INPUT()
        {
        }

        public VAR_INPUT(string sIecType)
        {
            m_sIecType = sIecType;
            m_bIsByReference = false;
        }
        /// <summary>
        /// bIsByReference marks an input that is passed by reference.
        /// </summary>
        public VAR_INPUT(string sIecType, bool bIsByReference)
        {
            m_sIecType = sIecType;
            m_bIsByReference = bIsByReference;
        }

        public string IecType
        {
            get
            {
                return m_sIecType;
            }
        }

        public bool IsByReference
        {
            get
            {
                return m_bIsByReference;
            }
        }

        /// <summary>
        /// The IEC type, as a named argument.
        /// </summary>
        public string dataType
        {
            get { return m_sIecType; }
            set { m_sIecType = value; }
        }

        /// <summary>
        /// The input may be passed by reference (inline), as a named argument.
        /// </summary>
        public bool inlineAllowed
        {
            get { return m_bIsByReference; }
            set { m_bIsByReference = value; }
        }
    }

    /// <summary>
    /// Specifies the IEC type of a function's return value.
    /// </summary>
    [SkipAttribute]
    [AttributeUsage(AttributeTargets.ReturnValue)]
    public class RETURN : Attribute
    {
        private string m_sIecType;

        public RETURN(string sIecType)
        {
            m_sIecType = sIecType;
        }

        public string IecType
        {
            get
            {
                return m_sIecType;
            }
        }
    }

    /// <summary>
    /// Specifies the in_out type of a method parameter.
    /// the parameter is a reference.
    /// </summary>
    [SkipAttribute]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public class VAR_IN_OUT : Attribute
    {
        private string m_sIecType;

        public VAR_IN_OUT(string sIecType)
        {
            m_sIecType = sIecType;
        }

        public string IecType
        {
            get
            {
                return m_sIecType;
            }
        }
    }

    /// <summary>
    /// Specifies the output type of a method parameter. This parameter is a reference.
    /// </summary>
    [SkipAttribute]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public class VAR_OUTPUT : Attribute
    {
        private string m_sIecType;

        public VAR_OUTPUT(string sIecType)
        {
            m_sIecType = sIecType;
        }

        public string IecType
        {
            get
            {
                return m_sIecType;
            }
        }
    }
}
