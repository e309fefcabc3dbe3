using System.Collections;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This holds an error type together with four lists of channel diagnostics and their
    /// additional value data items.
    /// </summary>
    public class SystemDefinedChannelDiagnostic : GsdObject, GSDI.ISystemDefinedChannelDiagnostic
    {
         #region properties

          #region member variables

          private uint m_ErrorType;
	      private ArrayList m_ProfileExtendedChannelDiagnostics;
	      private ArrayList m_ProfileExtChannelAddValueDataItems;
	      private ArrayList m_ExtendedChannelDiagnostics;
	      private ArrayList m_ExtChannelAddValueDataItems;
      
	    #endregion member variables

        #endregion properties


        #region c'tor/d'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public SystemDefinedChannelDiagnostic() : base()
        {
            // The four lists are not created here, so each one stays null unless Fill finds its
            // key. The list writers below receive null in that case.
            m_ErrorType = 0;
        }

        #endregion c'tor/d'tor
        

        #region public properties

        /// <summary>
        /// This method returns the error type
        /// </summary>
        /// <returns>error type</returns>
        public uint ErrorType
        {
            get {return m_ErrorType;}
        }
        #endregion public properties

      #region protected member functions

        /// <summary>
        /// This method is responsible to fill the SystemDefinedChannelDiagnostic defaults into its fields.
        /// </summary>
        /// <param name="hash">The hashtable with the SystemDefinedChannelDiagnostic defaults.</param>
        /// <returns>The result of the filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
            // Get the SystemDefinedChannelDiagnostic properties.
            Help.FillUintVariable(hash,      "ErrorType",                          ref m_ErrorType);
            // This Fill has no null check and no try block, so a null hash reaches the helpers
            // directly, and the method returns true in every case that finishes.
            Help.FillArrayListVariable(hash, "ProfileExtendedChannelDiagnostics",  ref m_ProfileExtendedChannelDiagnostics);
            Help.FillArrayListVariable(hash, "ExtendedChannelDiagnostics",         ref m_ExtendedChannelDiagnostics);
            Help.FillArrayListVariable(hash, "ProfileExtChannelAddValueDataItems", ref m_ProfileExtChannelAddValueDataItems);
            Help.FillArrayListVariable(hash, "ExtChannelAddValueDataItems",        ref m_ExtChannelAddValueDataItems);
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the 
        /// SystemDefinedChannelDiagnostic object in a interpreter understandable transport format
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
            writer.WriteAttributeString("type","SystemDefinedChannelDiagnostic");

            SerializeMembers(option,ref writer);
            
            writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the SystemDefinedChannelDiagnostic member variables
        /// in a interpreter understandable transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter wich is used to write the wished informations.</param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            Export.WriteUint32Property(ref writer,      "ErrorType", m_ErrorType);
            // The write order differs from the fill order: both Profile lists come first, then
            // both Extended lists. A reader that depends on order must follow this write order.
            Export.WriteSimpleObjectListProperty(option,ref writer,  "ProfileExtendedChannelDiagnostics", m_ProfileExtendedChannelDiagnostics);            
			Export.WriteSimpleObjectListProperty(option,ref writer,  "ProfileExtChannelAddValueDataItems", m_ProfileExtChannelAddValueDataItems);            
            Export.WriteSimpleObjectListProperty(option,ref writer,  "ExtendedChannelDiagnostics", m_ExtendedChannelDiagnostics);
            Export.WriteSimpleObjectListProperty(option,ref writer,  "ExtChannelAddValueDataItems", m_ExtChannelAddValueDataItems);
            return true;
        }
        #endregion protected member functions
    }; // class SystemDefinedChannelDiagnostic
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
