namespace PnConfigLib.Gsd.Interpreter.Common
{
	using System.Collections;
	using System.Xml;
	using GSDI;

	/// <summary>
	/// Represents the list of energy saving modes.
	/// </summary>
	public class EnergySavingModeList : GsdObject, IEnergySavingModeList
	{
		#region Private fields
		/// <summary>
		/// Stays null until filled with an ArrayList under "EnergySavingModeItems".
		/// </summary>
		private ArrayList m_EnergySavingModeItems;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public EnergySavingModeList()
		{
		}

		/// <summary>
		/// Fills parameter subclass with required data.
		/// </summary>
		/// <param name="hash">Input parameter, which is used to generate a paramter subclass</param>
		/// <returns>TRUE- filling is successful , FALSE- filling is not successful</returns>
		internal override bool Fill(Hashtable hash)
		{
			bool returnValue = true;
			string keyname = string.Empty;

			try
			{
				if (hash == null)
				{
					throw new FillException("The input hash table parameter must not be 'null'!");
				}

				// Fill EnergySavingModeItems
				keyname = "EnergySavingModeItems";

				if (hash.ContainsKey(keyname) && (hash[keyname] is ArrayList))
				{
					// Keeps a reference to the caller's list, not a copy, so later changes to that
					// list appear here.
					this.m_EnergySavingModeItems = hash[keyname] as ArrayList;
				}
			}
			catch (FillException)
			{
				returnValue = false;
			}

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
			writer.WriteAttributeString("type", "EnergySavingModeList");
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
			// A null list when nothing was filled is passed on unchanged to the list writer.
			Export.WriteSimpleObjectListProperty(option, ref writer, "EnergySavingModeItems", this.m_EnergySavingModeItems);

			return true;
		}
	}
}
