using System.Collections;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is the Interpreter GSD object 'Slot'.
    /// </summary>
    public class Slot : GsdObject, GSDI.ISlot
    {
        #region member variables

        private string      m_Name;
        private string      m_NameTextID;
        private uint        m_SlotNumber;

        #endregion member variables


        #region c'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public Slot() : base()
        {
            // A key that is missing or has the wrong type leaves these defaults in place, so a
            // Slot never holds null strings.
            m_Name          = string.Empty;
            m_NameTextID    = string.Empty;
            m_SlotNumber    = 0;
        }

        #endregion c'tor

        #region protected member functions

        /// <summary>
        /// This method is responsible to fill the Slot defaults into its fields.
        /// </summary>
        /// <param name="hash">The hashtable with the Slot defaults.</param>
        /// <returns>The result of the filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool Result = true;
            try
            {
                if (hash == null)
                    throw new FillException("The input hashtable parameter couldn't be 'null'!");

                // Get the Slot properties.
                const string cName = "Name";
                // A value of the wrong type is skipped silently, not converted. For example, a
                // SlotNumber stored as int instead of uint is ignored and stays 0.
                if (hash.ContainsKey(cName) && hash[cName] is string)
                    m_Name = hash[cName] as string;

                const string cNameTextId = "NameTextID";
                if (hash.ContainsKey(cNameTextId) && hash[cNameTextId] is string)
                    m_NameTextID = hash[cNameTextId] as string;

                const string cSlotNumber = "SlotNumber";
                if (hash.ContainsKey(cSlotNumber) && hash[cSlotNumber] is uint)
                    m_SlotNumber = (uint) hash[cSlotNumber];
            }
            catch (FillException)
            {
                // Only FillException is caught, so a null hash returns false, while any other
                // exception propagates to the caller.
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// This method is responsible for serializing the Slot object in a interpreter understandable
        /// transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">
        /// The XmlTextWriter wich is used to write the wished informations in the hierarchy
        /// the serialize function of all involved classes
        /// </param>
        /// <returns>true if it succeeds, false if it fails.</returns>
        internal override bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type","Slot");
            // Every property is written inside a single gsdobj element whose type attribute names
            // the class, so members always serialize nested under it.
            SerializeMembers(option,ref writer);
            writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the Slot member variables
        /// in a interpreter understandable transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter wich is used to write the wished information.</param>
        /// <returns>true if it succeeds, false if it fails.</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            Export.WriteStringProperty(ref writer,"Name",m_Name);
            Export.WriteStringProperty(ref writer,"NameTextID",m_NameTextID);
            Export.WriteUint32Property(ref writer,"SlotNumber",m_SlotNumber);
            return true;
        }

        #endregion protected member functions
    }; // class Slot
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
