using System;
using GSDI;
using System.Collections;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    ///<summary>
    /// This class is used to store a measurement item of an 
    /// PROFIBUS IO Device station, as defined in the GSD file. The class will be filled 
    /// by the GSD interpreter during the fill process.
    ///</summary>
    public class MeasurementItem : GsdObject, IMeasurementItem
    {
        UInt32          m_Number;
        ArrayList       m_MeasurementValues;

        ///<summary>
        /// Initializes a new MeasurementItem instance with default values. 
        ///</summary>
        public MeasurementItem()
        {
            // m_MeasurementValues stays null until Fill finds an ArrayList.
            m_Number = 0;
        }

        ///<summary>
        /// This method shall only be called by the interpreter tool. 
        ///</summary>
        ///<param name="hash">
        /// The parameter must not be 'null'. Otherwise a FillException
        /// will be thrown. The method reads the values that correspond to the
        /// keys 'Number' and 'MeasurementValues'.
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
                if (hash == null) throw new FillException("The input hash table parameter must not be 'null'!");

                string sKey = "Number";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is UInt32))
                    m_Number = (UInt32)hash[sKey];

                sKey = "MeasurementValues";
                // The ArrayList from the table is stored by reference, so later changes to it show
                // up here.
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is ArrayList))
                    m_MeasurementValues = hash[sKey] as ArrayList;
            }
            catch (FillException)
            {
                result = false;
            }
            return result;
        }

        ///<summary>
        /// This method serializes this instance of the MeasurementItem class to the specified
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
            writer.WriteAttributeString("type", "MeasurementItem");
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
            Export.WriteUint32Property(ref writer, "Number", m_Number);
            // The measurement values are written as a nested list after Number.
            Export.WriteSimpleObjectListProperty(option, ref writer, "MeasurementValues", m_MeasurementValues);
            return true;
        }
    }
}
