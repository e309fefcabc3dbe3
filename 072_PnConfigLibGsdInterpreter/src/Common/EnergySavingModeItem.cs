namespace PnConfigLib.Gsd.Interpreter.Common
{
	using System.Collections;
	using System.Xml;
	using GSDI;

	/// <summary>
	/// Represents one energy saving mode.
	/// </summary>
	public class EnergySavingModeItem : GsdObject, IEnergySavingModeItem
	{
		#region Private fields
		private uint m_ID;
		private uint m_TimeToPause;
		private uint m_Rtto;
		private uint m_TimeMinLengthOfStay;
		private float m_PowerConsumption;
		private float m_EnergyConsumptionToDestination;
		private float m_EnergyConsumptionToOperation;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public EnergySavingModeItem()
		{
			this.m_ID = 0;
			this.m_TimeToPause = 0;
			this.m_Rtto = 0;
			this.m_TimeMinLengthOfStay = 0;
			this.m_PowerConsumption = 0.0F;
			this.m_EnergyConsumptionToDestination = 0.0F;
			this.m_EnergyConsumptionToOperation = 0.0F;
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
					throw new FillException("The input hashtable parameter couldn't be 'null'!");
				}

				// Fill ID
				keyname = "ID";

				// Numbers count only as boxed uint; any other numeric type leaves the default 0.
				if (hash.ContainsKey(keyname) && (hash[keyname] is uint))
				{
					this.m_ID = (uint)hash[keyname];
				}

				// Fill TimeToPause
				keyname = "TimeToPause";

				if (hash.ContainsKey(keyname) && (hash[keyname] is uint))
				{
					this.m_TimeToPause = (uint)hash[keyname];
				}

				// Fill RTTO
				keyname = "RTTO";

				if (hash.ContainsKey(keyname) && (hash[keyname] is uint))
				{
					this.m_Rtto = (uint)hash[keyname];
				}

				// Fill TimeMinLengthOfStay
				keyname = "TimeMinLengthOfStay";

				if (hash.ContainsKey(keyname) && (hash[keyname] is uint))
				{
					this.m_TimeMinLengthOfStay = (uint)hash[keyname];
				}

				// Fill PowerConsumption
				keyname = "PowerConsumption";

				// Consumption values must be boxed float; a double such as 1.5 fails the is-check
				// and the field stays 0.0.
				if (hash.ContainsKey(keyname) && (hash[keyname] is float))
				{
					this.m_PowerConsumption = (float)hash[keyname];
				}

				// Fill EnergyConsumptionToDestination
				keyname = "EnergyConsumptionToDestination";

				if (hash.ContainsKey(keyname) && (hash[keyname] is float))
				{
					this.m_EnergyConsumptionToDestination = (float)hash[keyname];
				}

				// Fill EnergyConsumptionToOperation
				keyname = "EnergyConsumptionToOperation";

				if (hash.ContainsKey(keyname) && (hash[keyname] is float))
				{
					this.m_EnergyConsumptionToOperation = (float)hash[keyname];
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
			writer.WriteAttributeString("type", "EnergySavingModeItem");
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
			Export.WriteUint32Property(ref writer, "ID", this.m_ID);
			Export.WriteUint32Property(ref writer, "TimeToPause", this.m_TimeToPause);
			Export.WriteUint32Property(ref writer, "RTTO", this.m_Rtto);
			Export.WriteUint32Property(ref writer, "TimeMinLengthOfStay", this.m_TimeMinLengthOfStay);
			// Floats are written through WriteSingleProperty, matching the float type the fill
			// step requires.
			Export.WriteSingleProperty(ref writer, "PowerConsumption", this.m_PowerConsumption);
			Export.WriteSingleProperty(ref writer, "EnergyConsumptionToDestination", this.m_EnergyConsumptionToDestination);
			Export.WriteSingleProperty(ref writer, "EnergyConsumptionToOperation", this.m_EnergyConsumptionToOperation);
			return true;
		}
	}
}
