using System;
using System.Collections;
using System.Collections.Generic;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is the Interpreter GSD object 'VirtualSubmodule'.
    /// </summary>
    public class VirtualSubmodule : ModuleObject, GSDI.IVirtualSubmodule, GSDI.IVirtualSubmodule2, GSDI.IVirtualSubmodule3, GSDI.IVirtualSubmodule4, GSDI.IProfiSafe, GSDI.IProfiSafe2, GSDI.ICompatibility
    {
        #region member variables
        private IOData                      m_IOData;
        private ArrayList                   m_ParameterRecordData;                      //List of ParameterRecordData
        private bool                        m_IsTransferSequenceDefined;
        private uint                        m_Api;
        private bool                        m_IsIsochroneModeSupported;
        private IsochroneMode               m_IsochroneMode;
        private IFParameterRecordData       m_IFParameterRecordData;
        private ModulePlugData              m_PlugData;
        private bool                        m_IsProfIsafeSupported;             //!default is false
        private List<uint>                  m_WriteableImRecords;
        private bool                        m_IsProfIenergySupported;                   //!default is false
        private List<uint>                  m_SupportedSubstitutionModes;
        private bool                        m_IsIm5Supported;                           //default is false, can be true only if API_information etc. are present
        /// <summary>
        /// Only this flag is filled under a ContainsKey guard, so it keeps false when the key is
        /// absent.
        /// </summary>
        private bool                        m_MayIssueProcessAlarm;                      //Added upwards compatible to V2.31. Default  is false. According to IEC 61158-6-10:2014, subclause 4.7.1.8.8, attribute MayIssueProcessAlarm.


        #endregion member variables

        #region c'tor
        /// <summary>
        /// C'tor
        /// </summary>
        public VirtualSubmodule() : base()
        {
            // IOData, IsochroneMode, PlugData, FParameterRecordData and ParameterRecordData start
            // as null and stay null unless Fill finds a value of the right type.
            m_IsTransferSequenceDefined             = false;
            m_Api                                   = 0;
            m_IsIsochroneModeSupported              = false;
            m_IsProfIsafeSupported                  = false;
            m_WriteableImRecords                    = null;
            m_IsProfIenergySupported                = false;
            m_SupportedSubstitutionModes            = null;
        }
        #endregion c'tor

        #region public properties

        #region IVirtualSubmodule

        public virtual IOData IOData
        {
            get {return m_IOData;}
        }

        /// <summary>
        /// This method returns array with RecordDatas
        /// </summary>
        /// <returns>array with RecordDatas</returns>
        public virtual Array    ParameterRecordData
        {
            get
            {
                // Each get returns a new array, so callers cannot reorder or change the sorted
                // list held here.
                return m_ParameterRecordData != null ? m_ParameterRecordData.ToArray() : null;
            }
        }


        public uint     Api
        {
            get {return m_Api;}
          }
        #endregion IVirtualSubmodule

        #region IVirtualSubmodule2
        public virtual IsochroneMode IsochroneMode
        {
            get {return m_IsochroneMode;}
        }
        #endregion IVirtualSubmodule2

        #region IVirtualSubmodule3
        public virtual IFParameterRecordData IFParameterRecordData
        {
            get {return m_IFParameterRecordData;}
        }
        #endregion IVirtualSubmodule3


        #region IVirtualSubmodule4
        public virtual ModulePlugData PlugData
        {
            get { return m_PlugData; }
        }
        #endregion IVirtualSubmodule4

        public bool IsProfIsafeSupported
        {
            get { return m_IsProfIsafeSupported;}
        }

        #endregion public properties

        #region protected member functions
        /// <summary>
        /// This method is responsible to fill the VirtualSubmodule defaults into
        /// its fields.
        /// After that  it calls the ModuleObject.Fill method.
        /// </summary>
        /// <param name="hash">The hashtable with the VirtualSubmodule defaults.</param>
        /// <returns>The result of the base class filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool Result = true;

            string key = "IOData";
            if (hash.ContainsKey(key) && hash[key] is IOData)
                m_IOData = hash[key] as IOData;
            Help.FillArrayListVariable(hash, "ParameterRecordData",    ref m_ParameterRecordData);
            Help.FillUintVariable(     hash, "API",                    ref m_Api);
            Help.FillBoolVariable(     hash,"IsIsochroneModeSupported", ref m_IsIsochroneModeSupported);
            key = "IsochroneMode";
            if (hash.ContainsKey(key) && hash[key] is IsochroneMode)
                m_IsochroneMode = hash[key] as IsochroneMode;

            key = "PlugData";
            if (hash.ContainsKey(key)  && hash[key] is ModulePlugData)
                m_PlugData = hash[key] as ModulePlugData;


            // Added with GSDML V2.21
            Help.FillBoolVariable(hash, "IsPROFIsafeSupported", ref m_IsProfIsafeSupported);

            key = "FParameterRecordData";
            if (hash.ContainsKey(key) && hash[key] is IFParameterRecordData)
                m_IFParameterRecordData = hash[key] as IFParameterRecordData;


            //Added with GSDML V2.30
            Help.FillUintListVariable(hash, "Writeable_IM_Records",     ref m_WriteableImRecords);

            //Added with GSDML V2.31
            Help.FillUintListVariable(hash, "SupportedSubstitutionModes",ref m_SupportedSubstitutionModes);

            //Added with GSDML V2.31
            Help.FillBoolVariable(hash,"PROFIenergySupported",           ref m_IsProfIenergySupported);

            //Added with GSDML V2.35
            Help.FillBoolVariable(hash, "IM5_Supported",                ref m_IsIm5Supported);

            //Added with GSDML V2.40 Beta3 / and published with GSDML V2.41
            if (hash.ContainsKey ("MayIssueProcessAlarm"))
            {
                Help.FillBoolVariable(hash,"MayIssueProcessAlarm",ref m_MayIssueProcessAlarm);                
            }
                
            // Sorting must run after ParameterRecordData has been filled and before base.Fill
            // runs. The method returns only the result of the base fill.
            SortParameterRecordData();
          
            Result = base.Fill(hash);
            return Result;
        }

        /// <summary>
        /// This method is used to sort the parameter records according to their index
        /// and to note whether the first parameter record defines a transfer sequence number.
        /// </summary>
        private void SortParameterRecordData()
        {
            if(m_ParameterRecordData != null)
            {
                if(m_ParameterRecordData.Count != 0)
                {
                    // Whether a transfer sequence is defined comes from the first record in its
                    // original order, read before sorting. Every record is cast here, so an entry
                    // that is not a ParameterRecordData throws.
                    m_IsTransferSequenceDefined = (((ParameterRecordData)m_ParameterRecordData[0]).TransferSequence != 0);
                    SortedList hashSet = new SortedList();
                    foreach(RecordData data in m_ParameterRecordData)
                        hashSet.Add(data.Index,data);
                    // Records are rebuilt in ascending Index order. For example, indices 3, 1, 2
                    // become 1, 2, 3.
                    m_ParameterRecordData = new ArrayList(hashSet.Values);
                }
            }
        }

        /// <summary>
        /// This method is responsible for serializing the VirtualSubmodule object in a interpreter understandable
        /// transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">
        /// The XmlTextWriter wich is used to write the wished informations in the hierarchy
        /// the serialize function of all involved classes
        /// </param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type","VirtualSubmodule");
            SerializeMembers(option,ref writer);
            writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the VirtualSubmodule member variables
        /// in a interpreter understandable transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter wich is used to write the wished informations.</param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            // Base members are written before the submodule's own members, inside the same gsdobj
            // element.
            base.SerializeMembers(option,ref writer);
            Export.WriteSimpleObjectProperty(     option,ref writer,"IOData",m_IOData);
            Export.WriteSimpleObjectListProperty( option,ref writer,"ParameterRecordData",m_ParameterRecordData);
            Export.WriteUint32Property(           ref writer,"API",m_Api);
            Export.WriteBooleanProperty(          ref writer,"IsIsochroneModeSupported",m_IsIsochroneModeSupported);
            Export.WriteSimpleObjectProperty(     option,ref writer,"IsochroneMode",m_IsochroneMode);
            Export.WriteSimpleObjectProperty(     option,ref writer,"PlugData",m_PlugData);
            Export.WriteBooleanProperty(          ref writer,"IsPROFIsafeSupported",m_IsProfIsafeSupported);
            Export.WriteSimpleObjectProperty(     option,ref writer,"FParameterRecordData",m_IFParameterRecordData);
            // Of the fields added in later versions, only Writeable_IM_Records is serialized.
            // SupportedSubstitutionModes and the PROFIenergy, IM5 and process alarm flags are not
            // written.
            Export.WriteArrayUint32Property(       ref writer,"Writeable_IM_Records",m_WriteableImRecords,true);
            return true;
        }
        #endregion protected member functions
    } // class VirtualSubmodule
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
