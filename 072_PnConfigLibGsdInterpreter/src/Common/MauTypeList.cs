using System;
using GSDI;
using System.Collections;
using System.Xml;
using System.Collections.Generic;


namespace PnConfigLib.Gsd.Interpreter.Common
{
    ///<summary>
    /// This class is used to store a MAU-type list of 'MeasurementTypeElement' of an 
    /// PROFIBUS IO Device station, as defined in the GSD file. The class will be filled 
    /// by the GSD interpreter during the fill process.
    ///</summary>
    public class MauTypeList : GsdObject
    {
        bool m_ExtensionSupported;
        List<MauTypeItem> m_MauTypeItems; 

        ///<summary>
        /// Initializes a new MAU-type list instance. 
        ///</summary>
        public MauTypeList()
        {
            // m_MauTypeItems stays null until Fill finds a matching list, so MauTypeItems returns
            // null rather than an empty array.
            m_ExtensionSupported = false;
        }

        ///<summary>
        /// Specifies a list of MAU types. 
        /// Each element of the list is of type MauTypeItem.
        ///</summary>
        public Array MauTypeItems { get { return m_MauTypeItems != null ? m_MauTypeItems.ToArray() : null; } }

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
                if (hash == null) throw new FillException("The input hash table parameter must not be 'null'!");
                string sKey = "ExtensionSupported";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is bool))
                    m_ExtensionSupported = (bool)hash[sKey];

                sKey = "MAUTypeItems";
                // Only a List<MauTypeItem> is accepted; an ArrayList of the same items is ignored.
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is List<MauTypeItem>))
                    m_MauTypeItems = hash[sKey] as List<MauTypeItem>;
            }
            catch (FillException)
            {
                result = false;
            }
            return result;
        }

        ///<summary>
        /// This method serializes this instance of the MauTypeList class to the specified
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
            writer.WriteAttributeString("type", "MAUTypeList");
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
            Export.WriteBooleanProperty(ref writer, "ExtensionSupported", m_ExtensionSupported);
            // The element name matches the key read in Fill; a null list is passed on unchanged.
            Export.WriteSimpleObjectListProperty(option, ref writer, "MAUTypeItems", m_MauTypeItems != null ? new ArrayList(m_MauTypeItems) : null);
            return true;
        }
    }
}
