using System;
using GSDI;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is used to store the additional IO data of an IO Device station, as defined in the GSD file.
    /// The class will be filled by the GSD interpreter during the fill process.
    /// The additional IO data defines:
    /// - the consistency of the IO data produced and/or consumed by an IO Device
    /// - the IO data item definitions for device related IO data of the IO Device
    /// </summary>
    public class IOData : GsdObject, IIOData
    {
        private UInt32 m_InputLength; //length of consumed data (station/module specific)
        private UInt32 m_OutputLength;//length of produced data (station/module specific)
        private IOConsistencies m_InputConsistency;
        private IOConsistencies m_OutputConsistency;        
        private ArrayList m_InputDataItems;  // List of DataItem objects(device related)
        private ArrayList m_OutputDataItems; // List of DataItem objects (device related)
        private UInt32 m_IopsLength;         // IO Provider Status length (typically 1 byte)
        private UInt32 m_IocsLength;         // IO Consumer Status length (typically 1 byte)
        private UInt32 m_FioStructureDescCrc; // check sum of data item description(s)
        private UInt32 m_FioStructureDescVersion; // version of data item description(s)
		private List<Channel> m_InputChannels;
		private List<Channel> m_OutputChannels;

        /// <summary>
        /// Initializes a new instance of the IOData class with default values. Default values for the input and
        /// output length are '0'. The instance will be filled with the fill method, with values coming from
        /// the GSD file.
        /// </summary>
        public IOData()
        {
            m_InputLength = 0;
            m_OutputLength = 0;
            // Both consistencies start as GSDType and remain so unless the table holds an
            // IOConsistencies value.
            m_InputConsistency = IOConsistencies.GSDType;  // default Value
            m_OutputConsistency = IOConsistencies.GSDType; // default value
            // The status lengths start at 1 and are changed only by the IOPSLength and IOCSLength
            // entries.
            m_IopsLength = 1;
            m_IocsLength = 1;
            m_FioStructureDescCrc = 0;                      // mapped from FIOStructureDescCRC in GSD
            m_FioStructureDescVersion = 1;                  // mapped from FIOStructureDescVersion in GSD
        }
        /// <summary>
        /// Specifies the input length of the module.
        /// </summary>
        public UInt32 InputLength { get { return this.m_InputLength; } }

        public UInt32 OutputLength { get { return this.m_OutputLength; } }

        public IOConsistencies InputConsistency { get { return this.m_InputConsistency; } }

        public IOConsistencies OutputConsistency { get { return this.m_OutputConsistency; } }

        /// <summary>
        /// Each call returns a new array copied from the list, so changes to the result do not
        /// reach this object; null means no items were supplied.
        /// </summary>
        public virtual Array InputDataItems { get { return (this.m_InputDataItems != null) ? this.m_InputDataItems.ToArray() : null; } }

        public virtual Array OutputDataItems { get { return (this.m_OutputDataItems != null) ? this.m_OutputDataItems.ToArray() : null; } }

        ///<summary>
        ///Returns the length in bits of all data items of the submodule.
        ///This value will be calculated by the interpreter during the fill process of this instance. 
        ///</summary>
        protected virtual UInt32 GetBitLength(ArrayList dataitems)
        {
            // A null list throws here instead of returning 0, so callers must check for null
            // first, as Fill does.
            if (dataitems == null)
            {
                throw new ArgumentNullException("dataitems");
            }
            UInt32 length = 0;
            // Every element must be a DataItem; any other element type makes the foreach cast
            // throw InvalidCastException.
            foreach (DataItem obj in dataitems)
                length += obj.DataLength;
            return length;
        }
        /// <summary>
        /// The method fills this instance of the IOData object with the values. 
        /// </summary>
        /// <param name="hash">
        /// This collection must contain all parameters of the the IO Device which are defined in the GSD file.
        /// A parameter will only be set if the respective value is of the expected type of the parameter. 
        /// It can be searched in the hashtable for:
        /// - InputConsistency  -> a member of IOConsistencies
        /// - OutputConsistency -> a member of IOConsistencies
        /// - InputDataItems    -> ArrayList with device related input data item objects
        /// - OutputDataItems   -> ArrayList with device related output data item objects
        /// </param>
        /// <returns>
        /// The method returns a value of false if one or more required values were not found in the hash table parameter. 
        /// </returns>
        internal override bool Fill(Hashtable hash)
        {
            bool result = true;
            string key = string.Empty;
            // Unlike several sibling classes, this null check is not caught, so FillException
            // reaches the caller instead of becoming a false result.
            if (hash == null)
                throw new FillException("The input hashtable parameter couldn't be 'null'!");

            key = "InputConsistency";
            if ((hash.ContainsKey(key)) && (hash[key] is IOConsistencies))
                m_InputConsistency = (IOConsistencies)hash[key];

            key = "OutputConsistency";
            if ((hash.ContainsKey(key)) && (hash[key] is IOConsistencies))
                m_OutputConsistency = (IOConsistencies)hash[key];

            Help.FillArrayListVariable(hash, "InputDataItems", ref m_InputDataItems);
            Help.FillArrayListVariable(hash, "OutputDataItems", ref m_OutputDataItems);
            Help.FillUintVariable(hash, "IOPSLength", ref m_IopsLength);
            Help.FillUintVariable(hash, "IOCSLength", ref m_IocsLength);
            Help.FillUintVariable(hash, "FIOStructureDescCRC", ref m_FioStructureDescCrc);
            Help.FillUintVariable(hash, "FIOStructureDescVersion", ref m_FioStructureDescVersion);

            key = "InputChannels";
            if ((hash.ContainsKey(key)) && (hash[key] is ArrayList))
                m_InputChannels = ((ArrayList)hash[key]).Cast<Channel>().ToList();

            key = "OutputChannels";
            if ((hash.ContainsKey(key)) && (hash[key] is ArrayList))
                m_OutputChannels = ((ArrayList)hash[key]).Cast<Channel>().ToList();

            // Lengths are derived from the data items, not read from the table, and stay 0 when no
            // item list was supplied.
            if (m_InputDataItems != null) m_InputLength = GetBitLength(m_InputDataItems);
            if (m_OutputDataItems != null) m_OutputLength = GetBitLength(m_OutputDataItems);
            return result;
        }

        /// <summary>
        /// This method serializes this instance of the IoData class to the specified xml text writer. 
        /// </summary>
        /// <param name="option">
        /// A member of the SerializeOptions enumeration which specifies the type of serialization.
        /// </param>
        /// <param name="writer">
        /// An instance of the XmlTextWriter class to which the file shall be written.
        /// </param>
        /// <returns>
        /// The method returns a value of true after successful execution. Otherwise false is returned.
        /// </returns>
        internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type", "IOData");
            SerializeMembers(option, ref writer);
            writer.WriteEndElement();
            return true;
        }

        ///<summary>
        /// This method should only be overwritten in inherited classes if you need to add additional members to the 
        /// serialize method. If you overwrite this method you have to call also this method of the base class.
        ///</summary>
        ///<param name="option">
        /// A member of the SerializeOptions enumeration which specifies the type of serialization.
        ///</param>
        ///<param name="writer">
        /// An instance of the XmlTextWriter class to which the file shall be written.
        ///</param>
        ///<returns>
        /// The method returns a value of true after successful execution. Otherwise false is returned.
        ///</returns>
		internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
        {
            Export.WriteEnumProperty(ref writer, "InputConsistency", this.m_InputConsistency.ToString(), "IOConsistencies");
            Export.WriteEnumProperty(ref writer, "OutputConsistency", this.m_OutputConsistency.ToString(), "IOConsistencies");
            Export.WriteUint32Property(ref writer, "InputLength", m_InputLength);
            Export.WriteUint32Property(ref writer, "OutputLength", m_OutputLength);
            Export.WriteUint32Property(ref writer, "IOPSLength", m_IopsLength);
            Export.WriteUint32Property(ref writer, "IOCSLength", m_IocsLength);
            Export.WriteUint32Property(ref writer, "FIOStructureDescCRC", m_FioStructureDescCrc);
            Export.WriteUint32Property(ref writer, "FIOStructureDescVersion", m_FioStructureDescVersion);
            // The channel lists are read in Fill but are not written to the XML.
            Export.WriteSimpleObjectListProperty(option, ref writer, "InputDataItems", m_InputDataItems);
            Export.WriteSimpleObjectListProperty(option, ref writer, "OutputDataItems", m_OutputDataItems);
            return true;
        }
    }
}
