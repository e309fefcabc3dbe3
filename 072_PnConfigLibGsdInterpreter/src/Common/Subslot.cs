using System.Collections;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is the Interpreter GSD object 'Subslot'.
    /// </summary>
    public class Subslot : GsdObject, GSDI.ISubslot
    {
          #region properties

          #region member variables

          private string      m_Name;
          private string      m_NameTextID;
          private uint        m_SubslotNumber;

        #endregion member variables

        #endregion properties

        #region c'tor/d'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public Subslot()
        {
            // These defaults survive a Fill call whose hash does not contain the key, so the
            // serialized Name and NameTextID are never null.
            m_Name          = string.Empty;
            m_NameTextID    = string.Empty;
            m_SubslotNumber = 0;
        }

        #endregion c'tor/d'tor

        #region protected member functions

        /// <summary>
        /// This method is responsible to fill the Subslot defaults into its fields.
        /// </summary>
        /// <param name="hash">The hashtable with the Subslot defaults.</param>
        /// <returns>The result of the filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool Result = true;
            try
            {
                if (hash == null)
                    throw new FillException("The input hashtable parameter must not be 'null'!");

                // Get the Subslot properties.
                Help.FillStringVariable(hash, "Name",          ref m_Name);
                Help.FillStringVariable(hash, "NameTextID",    ref m_NameTextID);
                // SubslotNumber is filled through the Help helper, unlike Slot, which reads
                // SlotNumber directly with an explicit uint type check.
                Help.FillUintVariable(hash,   "SubslotNumber", ref m_SubslotNumber);
            }
            catch (FillException)
            {
                // A null hash is reported as false instead of an exception. Fields already set by
                // the constructor remain unchanged.
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// This method is responsible for serializing the Subslot object in a interpreter understandable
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
            writer.WriteAttributeString("type","Subslot");
            SerializeMembers(option,ref writer);
            writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the Subslot member variables
        /// in a interpreter understandable transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter wich is used to write the wished informations.</param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            Export.WriteStringProperty(ref writer,"Name",m_Name);
            Export.WriteStringProperty(ref writer,"NameTextID",m_NameTextID);
            Export.WriteUint32Property(ref writer,"SubslotNumber",m_SubslotNumber);
            return true;
        }
        #endregion protected member functions
    }; // class Subslot
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
