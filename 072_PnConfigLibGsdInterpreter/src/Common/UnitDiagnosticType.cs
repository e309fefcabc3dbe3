using System.Collections;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is the Interpreter GSD object 'UnitDiagnosticType'.
    /// </summary>
    public class UnitDiagnosticType : GsdObject, GSDI.IUnitDiagnosticType
    {
        #region member variables
        
		    /// <summary>
		    /// Refs holds the same ArrayList instance that is stored in the hash, not a copy, so
		    /// later changes to that list show up here.
		    /// </summary>
		    private ArrayList           m_Refs;

        private uint                m_UserStructureIdentifier;

        #endregion member variables

        #region c'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public UnitDiagnosticType() : base()
        {
            // Refs has no default value, so it stays null when the hash lacks an ArrayList under
            // "Refs".
            m_UserStructureIdentifier = 0;
        }

        #endregion c'tor

        #region public properties

        /// <summary>
        /// This method returns the UserStructureIdentifier.
        /// </summary>
        /// <returns>UserStructureIdentifier</returns>
        public uint     UserStructureIdentifier
        {
            get {return m_UserStructureIdentifier;}
        }
        #endregion public properties

        #region protected member functions

        /// <summary>
        /// This method is responsible to fill the UnitDiagnosticType defaults into its fields.
        /// </summary>
        /// <param name="hash">The hashtable with the UnitDiagnosticType defaults.</param>
        /// <returns>The result of the filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool Result = true;

            try
            {
                if (hash == null)
                    throw new FillException("The input hashtable parameter couldn't be 'null'!");

                string key = "UserStructureIdentifier";
                // The same local key is reused for each lookup. A UserStructureIdentifier that is
                // not a uint is skipped and stays 0.
                if (hash.ContainsKey(key) && hash[key] is uint)
                    m_UserStructureIdentifier = (uint)hash[key];

                key = "Refs";
                if (hash.ContainsKey(key) && hash[key] is ArrayList)
                    m_Refs = hash[key] as ArrayList;
            }
            catch (FillException)
            {
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// This method is responsible for serializing the UnitDiagnosticType object in a interpreter understandable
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
            writer.WriteAttributeString("type","UnitDiagnosticType");
            SerializeMembers(option,ref writer);
            writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the UnitDiagnosticType member variables
        /// in a interpreter understandable transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter wich is used to write the wished informations.</param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            Export.WriteUint32Property(ref writer,"UserStructureIdentifier",m_UserStructureIdentifier);
			// Refs may be null at this point, so the list writer must accept null.
			Export.WriteSimpleObjectListProperty(option,ref writer,"Refs",m_Refs);
            return true;
        }
        #endregion protected member functions
    }; // class UnitDiagnosticType
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
