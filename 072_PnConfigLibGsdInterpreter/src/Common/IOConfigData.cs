using System;
using GSDI;
using System.Collections;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is used to store the input and output configuration data as it is defined in a 
    /// current GSD file. The class will be filled by the GSD interpreter during the fill process.
    /// </summary>
    public class IOConfigData : GsdObject, IIOConfigData, IIOConfigData2
    {
        private UInt32 m_MaxInputLength;
        private UInt32 m_MaxOutputLength;
        private UInt32 m_MaxDataLength;
        private UInt32 m_MaxTotalDataLength;

        private UInt32 m_MaxApplicationInputLength;
        private UInt32 m_MaxApplicationOutputLength;
        private UInt32 m_MaxApplicationDataLength;
        private bool m_IsMaxApplicationInputLength;
        private bool m_IsMaxApplicationOutputLength;
        private bool m_IsMaxApplicationDataLength;
        
        private bool m_ApplicationLengthIncludesIoxS;

        ///<summary>
        ///Initializes a new instance of the IOConfigData class as either DAP or proxy with default 
        ///values. The default values for input, output and data length parameters are '0'. The 
        ///instance will be filled by the interpreter with the respective data from the GSD file. 
        ///</summary>
        public IOConfigData()
        {
            m_MaxInputLength = 0;
            m_MaxOutputLength = 0;
            m_MaxDataLength = 0;
            m_MaxTotalDataLength = 0;
        }
        ///<summary>
        ///Specifies the length of the input data of the complete station.
        ///This value will be filled by the interpreter during the fill process of this instance. 
        ///</summary>
        public UInt32 MaxInputLength { get { return this.m_MaxInputLength; } }

        ///<summary>
        ///Specifies the length of the output data of the complete station.
        ///This value will be filled by the interpreter during the fill process of this instance. 
        ///</summary>
        public UInt32 MaxOutputLength { get { return this.m_MaxOutputLength; } }

        ///<summary>
        ///This value contains the sum of all input and output lengths.
        ///This value will be filled by the interpreter during the fill of this instance.
        ///</summary>
        public UInt32 MaxDataLength { get { return this.m_MaxDataLength; } }

        ///<summary>
        ///Specifies the applicable length of the input data for the user program or uplink of 
        ///the complete station. 
        ///This value will be filled by the interpreter during the fill process of this instance.
        ///</summary>
        public UInt32 MaxApplicationInputLength { get { return this.m_MaxApplicationInputLength; } }

        ///<summary>
        ///Indicates that the GSD file contains applicable input data for the user program.
        ///This value is filled by the interpreter during the fill of this instance.
        ///</summary>
        public bool IsMaxApplicationInputLength { get { return this.m_IsMaxApplicationInputLength; } }

        ///<summary>
        ///Specifies the applicable length of the output data for the user program or uplink of 
        ///the complete station.
        ///This value will be filled by the interpreter during the fill process of this instance.
        ///</summary>
        public UInt32 MaxApplicationOutputLength { get { return this.m_MaxApplicationOutputLength; } }

        ///<summary>
        ///Indicates that the GSD file contains applicable output data for the user program.
        ///This value is filled by the interpreter during the fill process of this instance.
        ///</summary>
        public bool IsMaxApplicationOutputLength { get { return this.m_IsMaxApplicationOutputLength; } }

        ///<summary>
        ///Specifies the applicable length of the station data for the user program or uplink 
        ///of the complete station.
        ///</summary>
        public UInt32 MaxApplicationDataLength { get { return this.m_MaxApplicationDataLength; } }

        ///<summary>
        ///Indicates if the application telegram length includes the IOxS of the slot.
        ///</summary>
        public bool ApplicationLengthIncludesIoxS { get { return this.m_ApplicationLengthIncludesIoxS; } }

        ///<summary>
        /// The method fills this instance of the IOConfigData object with the values. 
        ///</summary>
        ///<param name="hash">
        /// This collection must contain all parameters of the PROFINET IO system which are defined in
        /// the GSD file. A parameter will only be set if the respective value is of the expected type of
        /// the parameter. In this version :
        /// IN  MaxDataLength      -> uint value: complete data length of one station module (IO data produced+consumed='sum'),
        /// IN  MaxInputLength     -> uint value: length of consumed data,
        /// IN  MaxOutputLength    -> uint value: length of produced data.
        ///</param>
        ///<returns>
        /// The method returns a value of false if one or more required values were not found in the hash table parameter. 
        ///</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool result = true;
            string sKey = string.Empty;
            try
            {
                if (hash == null) throw new FillException("The input hashtable parameter couldn't be 'null'!");
                // Every key is optional and is read only when its value is boxed as uint; a value
                // boxed as int or ushort is skipped and the default of 0 stays.
                sKey = "MaxInputLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is uint))
                    this.m_MaxInputLength = (uint)hash[sKey];

                sKey = "MaxOutputLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is uint))
                    this.m_MaxOutputLength = (uint)hash[sKey];

                //optional; if not available -> value is the sum of input and output length
                sKey = "MaxDataLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is uint))
                {
                    this.m_MaxDataLength = (uint)hash[sKey];
                }
                else
                {
                    // Without a MaxDataLength entry the total falls back to input plus output,
                    // e.g. 20 in and 12 out give 32. The addition is unchecked uint arithmetic, so
                    // two very large lengths wrap around instead of failing.
                    this.m_MaxDataLength = this.m_MaxInputLength + this.m_MaxOutputLength;
                }

                // This must come after MaxDataLength, because its fallback copies that already
                // resolved value.
                sKey = "MaxTotalDataLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is uint))
                {
                    this.m_MaxTotalDataLength = (uint)hash[sKey];
                }
                else
                {
                    // Without its own entry the total equals MaxDataLength, so with the example
                    // above both are 32.
                    this.m_MaxTotalDataLength = this.m_MaxDataLength;
                }

                sKey = "MaxApplicationInputLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is uint))
                {
                    this.m_MaxApplicationInputLength = (uint)hash[sKey];
                }

                sKey = "IsMaxApplicationInputLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is bool))
                    this.m_IsMaxApplicationInputLength = (bool)hash[sKey];

                sKey = "MaxApplicationOutputLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is uint))
                {
                    this.m_MaxApplicationOutputLength = (uint)hash[sKey];
                }

                sKey = "IsMaxApplicationOutputLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is bool))
                    this.m_IsMaxApplicationOutputLength = (bool)hash[sKey];

                // The fallback here depends on both Is flags and application lengths read above,
                // so this step must stay after them.
                sKey = "MaxApplicationDataLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is uint))
                {
                    this.m_MaxApplicationDataLength = (uint)hash[sKey];
                }
                else
                {
                    // An application length counts toward the sum only when its Is flag is set; a
                    // length present without its flag adds nothing.
                    if (this.m_IsMaxApplicationInputLength || this.m_IsMaxApplicationOutputLength)
                    {
                        // With input 10 (flag set) and output 6 (flag clear) the derived data
                        // length is 10, not 16.
                        uint temp = 0;
                        if (this.m_IsMaxApplicationInputLength)
                            temp += this.m_MaxApplicationInputLength;
                        if (this.m_IsMaxApplicationOutputLength)
                            temp += this.m_MaxApplicationOutputLength;
                        this.m_MaxApplicationDataLength = temp;
                    }
                    else
                    {
                        // When neither flag is set the data length is 0, even when application
                        // lengths were read.
                        this.m_MaxApplicationDataLength = 0;
                    }
                }

                // This flag is read after the data length is resolved and has no effect on it.
                sKey = "IsMaxApplicationDataLength";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is bool))
                    this.m_IsMaxApplicationDataLength = (bool)hash[sKey];

                // The key spells IOxS with an uppercase O, unlike the property name; the lookup
                // must use this exact spelling.
                sKey = "ApplicationLengthIncludesIOxS";
                if ((hash.ContainsKey(sKey)) && (hash[sKey] is bool))
                    this.m_ApplicationLengthIncludesIoxS = (bool)hash[sKey];
            }
            catch (FillException)
            {
                result = false;
            }

            return result;
        }

        ///<summary>
        /// This method serializes this instance of the IOConfigData class to the specified xml text writer. 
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
        internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
        {
            // Each object is written as a gsdobj element whose type attribute names the class, and
            // its members are written inside it.
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type", "IOConfigData");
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
            // Only the four station lengths are written; the application lengths and their flags
            // are not part of the XML output.
            Export.WriteUint32Property(ref writer, "MaxInputLength", this.m_MaxInputLength);
            Export.WriteUint32Property(ref writer, "MaxOutputLength", this.m_MaxOutputLength);
            Export.WriteUint32Property(ref writer, "MaxDataLength", this.m_MaxDataLength);
            Export.WriteUint32Property(ref writer, "MaxTotalDataLength", this.m_MaxTotalDataLength);
            return true;
        }
    }
}
