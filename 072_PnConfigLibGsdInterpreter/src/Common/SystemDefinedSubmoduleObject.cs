using System.Collections;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
	/// <summary>
	/// This class is responsible for GSD submodules with subslot numbers from 2 to 0x7FFE.
	/// Only special submodules are compatible with this kind of subslot numbers.
	/// </summary>
	public abstract class SystemDefinedSubmoduleObject : ModuleObject, GSDI.ISystemDefinedSubmoduleObject
	{
        #region member variables

        /// <summary>
        /// The summary restricts numbers to the range from 2 to 0x7FFE, but Fill does not check it,
        /// so any uint from the hash is stored.
        /// </summary>
        private uint m_SubslotNumber;

        #endregion member variables


        #region c'tor/d'tor
        /// <summary>
        /// C'tor
        /// </summary>
        protected SystemDefinedSubmoduleObject() : base()
        {
            m_SubslotNumber = 0;
        }

        #endregion c'tor/d'tor

        #region public properties

        /// <summary>
        /// Get subslotnumber
        /// </summary>
        public uint SubslotNumber
        {
            get {return m_SubslotNumber;}
        }
        #endregion public properties


        #region protected member functions

		/// <summary>
		/// This method is responsible for filling the SystemDefinedSubmoduleObject defaults into its fields.
		/// After that it calls the ModuleObject.Fill method.
		/// </summary>
		/// <param name="hash">The hashtable with the SystemDefinedSubmoduleObject defaults.</param>
        /// <returns>The result of the BASE class filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
			// Get the SystemDefinedSubmoduleObject properties.
			const string cSubslotNumber = "SubslotNumber";
			// The subslot is read before base.Fill runs, so a failure in the base still leaves
			// SubslotNumber set. The method returns only the result of the base.
			if (hash.ContainsKey(cSubslotNumber) && hash[cSubslotNumber] is uint)
				m_SubslotNumber = (uint) hash[cSubslotNumber];
			
			return base.Fill(hash);
        }

        /// <summary>
        /// This method is responsible for serializing the SystemDefinedSubmoduleObject object in an interpreter understandable transport format.
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">
        /// The XmlTextWriter which is used to write the wished informations in the hierarchy 
        /// the serialize function of all involved classes.
        /// </param>
        /// <returns>True if it succeeds, otherwise false.</returns>
        internal override bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            // Unlike the other objects, no gsdobj wrapper is written here, so the subclass or
            // caller must provide the enclosing element.
            SerializeMembers(option,ref writer);
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the SystemDefinedSubmoduleObject member variables in an interpreter understandable transport format.
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter which is used to write the wished informations.</param>
        /// <returns>True if it succeeds, otherwise false.</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            Export.WriteUint32Property(ref writer,"SubslotNumber",m_SubslotNumber);
            return true;
        }
        #endregion protected member functions
    }; // class SystemDefinedSubmoduleObject
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
