namespace PnConfigLib.Gsd.Interpreter.Common
{
	using System;
	using System.Collections;
	using System.Xml;
	using GSDI;

	/// <summary>
	/// Represents record data class for IF parameter.
	/// </summary>
	public class IFParameterRecordData : RecordData, GSDI.IFParameterRecordData
	{
		#region Private fields
		private ArrayList m_Refs;
		private uint m_TransferSequence;
		private uint m_FParamDescCrc;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public IFParameterRecordData()
		{
			this.m_TransferSequence = 0;
			this.m_FParamDescCrc = 0;
		}

		/// <summary>
		/// Gets all references as an array of defines.
		/// </summary>
		public virtual Array Refs
		{
			get
			{
				return (this.m_Refs != null) ? this.m_Refs.ToArray() : null;
			}
		}

		/// <summary>
		/// Gets the transfer sequence.
		/// </summary>
		public uint TransferSequence
		{
			get { return this.m_TransferSequence; }
		}

		/// <summary>
		/// Fills parameter subclass with required data.
		/// </summary>
		/// <param name="hash">Input parameter, which is used to generate a paramter subclass</param>
		/// <returns>TRUE- filling is successful , FALSE- filling is not successful</returns>
		internal override bool Fill(Hashtable hash)
		{
			bool returnValue = true;

			// Fill liste
			Help.FillArrayListVariable(hash, "Refs", ref this.m_Refs);

			// Fill uint variable
			Help.FillUintVariable(hash, "TransferSequence", ref this.m_TransferSequence);

			// Fill uint variable
			Help.FillUintVariable(hash, "FParamDescCRC", ref this.m_FParamDescCrc);

			// Own fields are set before base.Fill runs, and the base result alone decides the
			// return value.
			returnValue = base.Fill(hash);

			return returnValue;
		}

		/// <summary>
		/// Writes content of instance of this class with help of a xml text writer.
		/// </summary>
		/// <param name="writer">Reference to xml text writer</param>
		/// <returns>TRUE- writing is successful, FALSE- writing is not successful.</returns>
		internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
		{
			writer.WriteStartElement("gsdobj");
			// The type attribute is "FParameterRecordData", without the leading "I", so XML
			// readers must match that name.
			writer.WriteAttributeString("type", "FParameterRecordData");
			SerializeMembers(option, ref writer);
			writer.WriteEndElement();

			return true;
		}

		/// <summary>
		/// Writes content of the members of this class with help of a xml text writer.
		/// </summary>
		/// <param name="writer">Reference to xml text writer</param>
		/// <returns>TRUE- writing is successful, FALSE- writing is not successful.</returns>
		internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
		{
			base.SerializeMembers(option, ref writer);

			// FParamDescCRC is written even though no property exposes it.
			Export.WriteUint32Property(ref writer, "TransferSequence", this.m_TransferSequence);

			Export.WriteUint32Property(ref writer, "FParamDescCRC", this.m_FParamDescCrc);

			// List of strings
			Export.WriteSimpleObjectListProperty(option, ref writer, "Refs", this.m_Refs);

			return true;
		}
	}
}
