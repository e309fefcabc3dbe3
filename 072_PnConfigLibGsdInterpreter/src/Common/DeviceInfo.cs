namespace PnConfigLib.Gsd.Interpreter.Common
{
	using System.Collections;
	using System.Xml;
	using GSDI;

	/// <summary>
	/// Represents the general information of a device.
	/// </summary>
	public class DeviceInfo : GsdObject, IDeviceInfo
	{
		#region Private fields
		private string m_MainFamily;
		private string m_ProductFamily;
		private string m_InfoText;
		private string m_InfoTextID;
		private string m_VendorName;
		private uint m_VendorIdentNumber;
		private uint m_DeviceIdentNumber;
		private MainFamilies m_MainFamilyAsEnum;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public DeviceInfo()
		{
			this.m_MainFamily = string.Empty;
			// GSDMfGeneral is the default family when the table has no MainFamilyAsEnum entry of
			// that enum type.
			this.m_MainFamilyAsEnum = MainFamilies.GSDMfGeneral;
			this.m_ProductFamily = string.Empty;
			this.m_InfoText = string.Empty;
			this.m_InfoTextID = string.Empty;
			this.m_VendorName = string.Empty;
			this.m_VendorIdentNumber = 0;
			this.m_DeviceIdentNumber = 0;
		}

		/// <summary>
		/// Gets the main family of the device.
		/// </summary>
		public string MainFamily
		{
			get { return this.m_MainFamily; }
		}

		/// <summary>
		/// Gets the product family of the device.
		/// </summary>
		public string ProductFamily
		{
			get { return this.m_ProductFamily; }
		}

		/// <summary>
		/// Gets the vendor name of the device.
		/// </summary>
		public string VendorName
		{
			get { return this.m_VendorName; }
		}

		/// <summary>
		/// Gets the vendor id of the device.
		/// </summary>
		public uint VendorIdentNumber
		{
			get { return this.m_VendorIdentNumber; }
		}

		/// <summary>
		/// Gets the device id of the device.
		/// </summary>
		public uint DeviceIdentNumber
		{
			get { return this.m_DeviceIdentNumber; }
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

			// Only FillException is caught, so a null table returns false and any other exception
			// reaches the caller.
			try
			{
				if (hash == null)
				{
					throw new FillException("The input hashtable parameter couldn't be 'null'!");
				}

				// Fill main family
				keyname = "MainFamily";

				// A present key with a non-string value is skipped, so the field keeps its
				// empty-string default.
				if (hash.ContainsKey(keyname) && (hash[keyname] is string))
				{
					this.m_MainFamily = hash[keyname] as string;
				}

				// Fill product family
				keyname = "ProductFamily";

				if (hash.ContainsKey(keyname) && (hash[keyname] is string))
				{
					this.m_ProductFamily = hash[keyname] as string;
				}

				// Fill info text
				keyname = "InfoText";

				if (hash.ContainsKey(keyname) && (hash[keyname] is string))
				{
					this.m_InfoText = hash[keyname] as string;
				}

				// Fill info textid
				keyname = "InfoTextID";

				if (hash.ContainsKey(keyname) && (hash[keyname] is string))
				{
					this.m_InfoTextID = hash[keyname] as string;
				}

				// Fill vendor name
				keyname = "VendorName";

				if (hash.ContainsKey(keyname) && (hash[keyname] is string))
				{
					this.m_VendorName = hash[keyname] as string;
				}

				// Fill vendor id
				keyname = "VendorIdentNumber";

				// The value must already be a boxed uint; an int or string under this key is
				// silently ignored and the field stays 0.
				if (hash.ContainsKey(keyname) && (hash[keyname] is uint))
				{
					this.m_VendorIdentNumber = (uint)hash[keyname];
				}

				// Fill device id
				keyname = "DeviceIdentNumber";

				if (hash.ContainsKey(keyname) && (hash[keyname] is uint))
				{
					this.m_DeviceIdentNumber = (uint)hash[keyname];
				}

				// Fill main family as enum
				keyname = "MainFamilyAsEnum";

				if (hash.ContainsKey(keyname) && (hash[keyname] is MainFamilies))
				{
					this.m_MainFamilyAsEnum = (MainFamilies)hash[keyname];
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
			writer.WriteAttributeString("type", "DeviceInfo");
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
			Export.WriteStringProperty(ref writer, "MainFamily", this.m_MainFamily);
			// The enum is written by name, with "MainFamilies" as its type label.
			Export.WriteEnumProperty(ref writer, "MainFamilyAsEnum", this.m_MainFamilyAsEnum.ToString(), "MainFamilies");
			Export.WriteStringProperty(ref writer, "ProductFamily", this.m_ProductFamily);
			// InfoTextID is filled but not written, so it is lost in the XML output.
			Export.WriteStringProperty(ref writer, "InfoText", this.m_InfoText);
			Export.WriteStringProperty(ref writer, "VendorName", this.m_VendorName);
			Export.WriteUint32Property(ref writer, "VendorIdentNumber", this.m_VendorIdentNumber);
			Export.WriteUint32Property(ref writer, "DeviceIdentNumber", this.m_DeviceIdentNumber);

			return true;
		}
	}
}
