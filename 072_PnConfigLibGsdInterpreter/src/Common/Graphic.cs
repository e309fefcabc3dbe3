/*
 * Holds one GSD graphic entry: an ID, a file reference, SVG text and a graphic type. Fill loads
 * these from a hashtable, and Serialize writes them as XML. Serialize opens a "gsdobj" element
 * marked "Graphic", has SerializeMembers write each value as a property inside it, then closes the
 * element.
 */
using PnConfigLib.Gsd.Interpreter.Common;
using System;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// Represents a GSD graphic
    /// </summary>
    public class Graphic : GsdObject, GSDI.IGraphic
    {
        /// <summary>
        /// Starts with empty strings and the device-symbol type, which stays when Fill finds no
        /// usable Type entry.
        /// </summary>
        public Graphic()
        {
            // Initializes the object with its default values
            m_GraphicGsdID = String.Empty;
            m_File = String.Empty;
            m_Svg = String.Empty;
            m_Type = GSDI.GraphicTypes.GSDDeviceSymbol;
        }

        private string m_GraphicGsdID;
        private string m_File;
        private string m_Svg;
        private GSDI.GraphicTypes m_Type;

        /// <summary>
        /// Specifies the graphic type. For valid graphic types see definition of % _GraphicTypes_V2_1.
        /// </summary>
        public GSDI.GraphicTypes Type
        {
            get
            {
                return m_Type;
            }
        }

        /// <summary>
        /// Fills the object's properties with the specified hashtable
        /// </summary>
        /// <param name="hash">Hashtable that contains the properties of the new object</param>
        internal override bool Fill(System.Collections.Hashtable hash)
        {
            bool rVal = true;
            string vKey = String.Empty;

            // A null table throws FillException instead of returning false, so callers wanting a
            // result must catch it.
            if (hash == null)
                throw new FillException("The input hashtable parameter couldn't be 'null'!");

            Help.FillStringVariable(hash, "File", ref m_File);
            Help.FillStringVariable(hash, "SVG", ref m_Svg);

            vKey = "Type";
            // The type check means a Type stored as a string or number is ignored and the previous
            // type is kept.
            if (hash.ContainsKey(vKey) && hash[vKey] is GSDI.GraphicTypes)
                m_Type = (GSDI.GraphicTypes)hash[vKey];
            Help.FillStringVariable(hash, "GraphicGsdID", ref m_GraphicGsdID);
            // rVal is never set to false here, so this method only returns true or throws.
            return rVal;
        }
        internal override bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");		
            writer.WriteAttributeString("type", "Graphic");
            SerializeMembers(option, ref writer);
            writer.WriteEndElement();
            return true;
        }
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            Export.WriteStringProperty(ref writer, "GraphicGsdID", m_GraphicGsdID);
            Export.WriteStringProperty(ref writer, "File", m_File);
            // SVG goes out as a CDATA section rather than through Export.WriteStringProperty, so
            // its markup is kept unescaped inside the property element.
            writer.WriteStartElement("gsdprop");
            writer.WriteAttributeString("name", "SVG");
            writer.WriteAttributeString("type", "string");
            writer.WriteCData(m_Svg);
            writer.WriteEndElement();

            Export.WriteEnumProperty(ref writer, "Type", m_Type.ToString(), "GraphicTypes");
            return true;
        }
    }
}
