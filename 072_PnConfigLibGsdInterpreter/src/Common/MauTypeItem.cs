using System;
using System.Collections;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    ///<summary>
    /// This class is used to store a MAU-Type entry of 'MeasurementTypeElement' of an 
    /// PROFIBUS IO Device station, as defined in the GSD file. The class will be filled 
    /// by the GSD interpreter during the fill process.
    ///</summary>
    public class MauTypeItem : GsdObject
    {
        /// <summary>
        /// The flag defaults to false and the numbers to 0 until Fill finds matching entries.
        /// </summary>
        bool m_AdjustSupported;
        UInt16 m_Value;
        UInt16 m_Extension;

        ///<summary>
        /// Initializes a new MAU-Type instance. 
        ///</summary>
        public MauTypeItem()
        {
            m_AdjustSupported = false;
            m_Value = 0;
            m_Extension = 0;
        }

        ///<summary>
        ///Specifies the MAU-Type. 
        ///</summary>
        public UInt16 Value
        {
            get
            {
                return m_Value;
            }
        }

        ///<summary>
        /// This method shall only be called by the interpreter tool. 
        ///</summary>
        ///<param name="hash">
        /// The parameter must not be 'null'.
        ///</param>
        ///<returns>
        /// This function returns a value of false if the parameter is 'null'. Otherwise true is returned. 
        ///</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool result = true;
            try
            {
                if (hash == null) throw new FillException("The input hashtable parameter couldn't be 'null'!");
                string sKey = "AdjustSupported";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is bool))
                    m_AdjustSupported = (bool)hash[sKey];

                sKey = "Value";
                // Value and Extension are taken only when boxed as UInt16; a uint or int entry is
                // ignored.
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is UInt16))
                    m_Value = (UInt16)hash[sKey];

                sKey = "Extension";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is UInt16))
                    m_Extension = (UInt16)hash[sKey];
            }
            catch (FillException)
            {
                result = false;
            }
            return result;
        }

        ///<summary>
        /// This method serializes this instance of the MauTypeItem class to the specified
        /// xml text writer. 
        ///</summary>
        ///<param name="option">
        /// A member of the SerializeOptions enumeration which specifies the type of serialization.
        ///</param>
        ///<param name="writer">
        /// An instance of the XmlTextWriter class to which the file shall be written.
        ///</param>
        ///<returns>
        /// The method returns a value of true after successful execution. Otherwise false
        /// is returned.
        ///</returns>
        internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type", "MAUTypeItem");
            SerializeMembers(option, ref writer);
            writer.WriteEndElement();
            return true;
        }

        ///<summary>
        /// This method should only be overwritten in inherited classes if you need to add
        /// additional members to the serialize method. If you overwrite this method you 
        /// have to call also this method of the base class.
        ///</summary>
        ///<param name="option">
        /// A member of the SerializeOptions enumeration which specifies 
        /// the type of serialization.
        ///</param>
        ///<param name="writer">
        /// An instance of the System.Xml.XmlTextWriter class to which the file 
        /// shall be written.
        ///</param>
        ///<returns>
        /// The method returns a value of true after successful execution. Otherwise false
        /// is returned.
        ///</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
        {
            Export.WriteBooleanProperty(ref writer, "AdjustSupported", m_AdjustSupported);
            // The UInt16 fields widen to uint and are written as 32-bit properties.
            Export.WriteUint32Property(ref writer, "Value", m_Value);
            Export.WriteUint32Property(ref writer, "Extension", m_Extension);
            return true;
        }
    }
}
