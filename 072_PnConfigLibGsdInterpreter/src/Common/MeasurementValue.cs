using System;
using GSDI;
using System.Collections;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    ///<summary>
    /// This class is used to store a measurement value of an 
    /// PROFIBUS IO Device station, as defined in the GSD file. The class will be filled 
    /// by the GSD interpreter during the fill process.
    ///</summary>
    public class MeasurementValue : GsdObject, IMeasurementValue
    {
        UInt32 m_ID;
        UInt32 m_AccuracyDomain;
        UInt32 m_AccuracyClass;

        ///<summary>
        /// Initializes a new MeasurementValue instance with default values. 
        /// Default values are:
        /// m_ID = 0;
        /// m_AccuracyDomain = 0;
        /// m_AccuracyClass = 0;
        ///</summary>
        public MeasurementValue()
        {
            // All three values default to 0 and stay so when their key is missing or not boxed as
            // UInt32.
            m_ID = 0;
            m_AccuracyDomain = 0;
            m_AccuracyClass = 0;
        }

        ///<summary>
        /// This method shall only be called by the interpreter tool. 
        ///</summary>
        ///<param name="hash">
        /// The parameter must not be 'null'. Otherwise a FillException
        /// will be thrown. The method reads the values that correspond to the
        /// keys 'ID', 'AccuracyDomain' and 'AccuracyClass'.
        ///</param>
        ///<returns>
        /// This function returns a value of false if the parameter is 'null'. If one or more values
        /// couldn't be set then these members keep their default values. 
        ///</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool result = true;
            try
            {
                if (hash == null) throw new FillException("The input hashtable parameter couldn't be 'null'!");
                string sKey = "ID";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is UInt32))
                    m_ID = (UInt32)hash[sKey];

                sKey = "AccuracyDomain";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is UInt32))
                    m_AccuracyDomain = (UInt32)hash[sKey];

                sKey = "AccuracyClass";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is UInt32))
                    m_AccuracyClass = (UInt32)hash[sKey];
            }
            catch (FillException)
            {
                result = false;
            }
            return result;
        }

        ///<summary>
        /// This method serializes this instance of the MeasurementValue class to the specified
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
            writer.WriteAttributeString("type", "MeasurementValue");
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
        /// A member of the SerializeOptions enumeration which specifies the type of serialization.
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
            // The element names match the table keys read in Fill.
            Export.WriteUint32Property(ref writer, "ID", m_ID);
            Export.WriteUint32Property(ref writer, "AccuracyDomain", m_AccuracyDomain);
            Export.WriteUint32Property(ref writer, "AccuracyClass", m_AccuracyClass);
            return true;
        }
    }
}
