using System;
using GSDI;
using System.Collections;
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is used to store the parameter of isochrone mode of an 
    /// IO Device station, as defined in the GSD file. The class will be 
    /// filled by the GSD interpreter during the fill process.
    /// </summary>
    public class IsochroneMode : GsdObject, IIsochroneMode
    {
        UInt32 m_TDcBase;
        UInt32 m_TDcMin;
        UInt32 m_TDcMax;
        UInt32 m_TIOBase;
        UInt32 m_TIOInputMin;
        UInt32 m_TIOOutputMin;
        bool m_IsIsochroneModeRequired;

        /// <summary>
        /// Initializes a new instance of the IsochroneMode class with default
        /// values. Default values for all parameters are '0' and the 
        /// isochrone mode is not required (m_IsIsochroneModeRequired = false).
        /// The instance will be filled with the fill method, with values coming 
        /// from the GSD file.
        /// </summary>
        public IsochroneMode()
        {
            // All timing values default to 0, so a value absent from the table is written as 0.
            m_TDcBase = 0;
            m_TDcMin = 0;
            m_TDcMax = 0;
            m_TIOBase = 0;
            m_TIOInputMin = 0;
            m_TIOOutputMin = 0;
            m_IsIsochroneModeRequired = false;
        }

        public UInt32 DcBase { get { return this.m_TDcBase; } }

        public UInt32 DcMin { get { return this.m_TDcMin; } }

        public UInt32 DcMax { get { return this.m_TDcMax; } }

        public UInt32 IOBase { get { return this.m_TIOBase; } }

        public UInt32 IOInputMin { get { return this.m_TIOInputMin; } }

        public UInt32 IOOutputMin { get { return this.m_TIOOutputMin; } }

        public virtual bool IsIsochroneModeRequired { get { return this.m_IsIsochroneModeRequired; } }

        /// <summary>
        /// The method fills this instance of the IsochroneMode object with the values.
        /// </summary>
        /// <param name="hash">
        /// This collection must contain all parameters of the the IO Device which are 
        /// defined in the GSD file.
        /// A parameter will only be set if the respective value is of the expected type 
        /// of the parameter. 
        /// </param>
        /// <returns>
        /// The method returns a value of false if one or more required values were not 
        /// found in the hash table parameter. 
        /// </returns>
        internal override bool Fill(Hashtable hash)
        {
            // Always returns true; a null table throws FillException to the caller instead of
            // returning false.
            bool result = true;
            if (hash == null)
                throw new FillException("The input hashtable parameter must not be 'null'!");

            // Each value is taken only when its key is present with the expected type, otherwise
            // the default stays.
            Help.FillUintVariable(hash, "T_DC_Base", ref m_TDcBase);
            Help.FillUintVariable(hash, "T_DC_Min", ref m_TDcMin);
            Help.FillUintVariable(hash, "T_DC_Max", ref m_TDcMax);
            Help.FillUintVariable(hash, "T_IO_Base", ref m_TIOBase);
            Help.FillUintVariable(hash, "T_IO_InputMin", ref m_TIOInputMin);
            Help.FillUintVariable(hash, "T_IO_OutputMin", ref m_TIOOutputMin);
            Help.FillBoolVariable(hash, "IsIsochroneModeRequired", ref m_IsIsochroneModeRequired);

            return result;
        }
        /// <summary>
        /// This method serializes this instance of the IsochroneMode class to the 
        /// specified xml text writer. 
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
            writer.WriteAttributeString("type", "IsochroneMode");
            SerializeMembers(option, ref writer);
            writer.WriteEndElement();
            return true;
        }

        ///<summary>
        /// This method should only be overwritten in inherited classes if you need to add additional 
        /// members to the serialize method. If you overwrite this method you have to call also this 
        /// method of the base class.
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
            // The element names match the table keys read in Fill.
            Export.WriteUint32Property(ref writer, "T_DC_Base", m_TDcBase);
            Export.WriteUint32Property(ref writer, "T_DC_Min", m_TDcMin);
            Export.WriteUint32Property(ref writer, "T_DC_Max", m_TDcMax);
            Export.WriteUint32Property(ref writer, "T_IO_Base", m_TIOBase);
            Export.WriteUint32Property(ref writer, "T_IO_InputMin", m_TIOInputMin);
            Export.WriteUint32Property(ref writer, "T_IO_OutputMin", m_TIOOutputMin);
            Export.WriteBooleanProperty(ref writer, "IsIsochroneModeRequired", m_IsIsochroneModeRequired);
            return true;
        }
    }
}
