using System;
using System.Collections;
using GSDI;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    ///<summary>
    /// This class is used to store a list of measurement items of an 
    /// PROFIBUS IO Device station, as defined in the GSD file. The class will be filled 
    /// by the GSD interpreter during the fill process.
    ///</summary>
    public class MeasurementList : GsdObject, IMeasurementList
    {
        /// <summary>
        /// Stays null until Fill finds an ArrayList, so MeasurementItems returns null then.
        /// </summary>
        ArrayList m_MeasurementItems;

        ///<summary>
        /// Initializes a new MeasurementList instance with default values. 
        ///</summary>
        public MeasurementList() : base()
        {
        }

        ///<summary>
        /// Specifies the list of measurements. 
        /// Each Element is of type MeasurementItem.
        ///</summary>
        public Array MeasurementItems { get { return m_MeasurementItems != null ? m_MeasurementItems.ToArray() : null; } }

        ///<summary>
        /// This method shall only be called by the interpreter tool. 
        ///</summary>
        ///<param name="hash">
        /// The parameter must not be 'null'. Otherwise a FillException
        /// will be thrown. The method reads the value that corresponds to the
        /// key 'MeasurementItems'.
        ///</param>
        ///<returns>
        /// This function returns a value of false if the parameter is 'null'. If the value
        /// couldn't be set then the member keeps its default value. 
        ///</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool result = true;
            string sKey = string.Empty;
            try
            {
                if (hash == null) throw new FillException("The input hash table parameter must not be 'null'!");

                sKey = "MeasurementItems";
                // The ArrayList is stored by reference, so later changes to the caller's list show
                // up here.
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is ArrayList)) 
                    m_MeasurementItems = hash[sKey] as ArrayList;
                
            }
            catch (FillException)
            {
                // Only the null check throws inside this try, so false always means the table was
                // null.
                result = false;
            }
            return result;
        }

        ///<summary>
        /// This method serializes this instance of the MeasurementList class to the specified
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
            writer.WriteAttributeString("type", "MeasurementList");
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
            // The element name matches the key read in Fill.
            Export.WriteSimpleObjectListProperty(option, ref writer, "MeasurementItems", m_MeasurementItems);
            return true;
        }
    }
}
