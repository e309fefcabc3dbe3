/*
 * Builds a SLAVE XML element from the JSON object produced by CI510SlaveXmlReaderImpl, using the
 * attribute and element names the reader looks for. The element carries mode and slave_id, one TCP
 * child with timeout and tcp_port, and exactly two COM children for ports 0 and 1, whatever the
 * JSON holds.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML.Impl
{
    [Mimevan.Tools.Bus.Local.AppService( Name = "CI510SlaveXmlWriter", Type = typeof( ICI510SlaveXmlWriter ) )]
    public class CI510SlaveXmlWriterImpl : ICI510SlaveXmlWriter
	{
        /// <summary>
        /// cI510SlaveJToken must not be null. Each value is read with Value&lt;string&gt;, so a
        /// number such as a TCPTimeout of 1000 becomes the text 1000.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken cI510SlaveJToken)
		{
            XmlNode SLAVEXML = doc.CreateElement("SLAVE");
			//-----------------------------------------------
            string protocol = cI510SlaveJToken.Value <string>( "Protocol" );
   			// mode is appended before slave_id, so the attributes appear in that order in the
   			// output.
   			XmlAttribute attribute = doc.CreateAttribute( "mode" );
			attribute.Value = protocol;
			SLAVEXML.Attributes.Append( attribute );
            //-----------------------------------------------
            string position = cI510SlaveJToken.Value <string>( "Position" );
			attribute = doc.CreateAttribute( "slave_id" );
			attribute.Value = position;
            SLAVEXML.Attributes.Append(attribute);
            //-----------------------------------------------
            XmlNode TCPXML = doc.CreateElement("TCP");
            // The reader stores TCPTimeout as a JSON integer; reading it as a string gives its
            // decimal text, so the value survives a read and write.
            string tcpTimeout = cI510SlaveJToken.Value<string>("TCPTimeout");
            attribute = doc.CreateAttribute("timeout");
            attribute.Value = tcpTimeout;
            TCPXML.Attributes.Append(attribute);

            string tcpPort = cI510SlaveJToken.Value<string>("TCPPort");
            attribute = doc.CreateAttribute("tcp_port");
            attribute.Value = tcpPort;
            TCPXML.Attributes.Append(attribute);

            SLAVEXML.AppendChild(TCPXML);
            //-----------------------------------------------

            for (int index = 0; index < 2; index++)
            {
                // The loop index 0 or 1 serves as port, slot and key number. For example, index 1
                // writes port 1 and slot 1 and reads COM1Speed, COM1DataBit and the other COM1
                // keys; slot always equals port.
                string indexString = index.ToString();
                XmlNode COMXML = doc.CreateElement("COM");

                string port = indexString;
                attribute = doc.CreateAttribute("port");
                attribute.Value = port;
                COMXML.Attributes.Append(attribute);

                attribute = doc.CreateAttribute("slot");
                attribute.Value = indexString;
                COMXML.Attributes.Append(attribute);

                string speed = cI510SlaveJToken.Value<string>(string.Format("COM{0}Speed", index));
                attribute = doc.CreateAttribute("speed");
                attribute.Value = speed;
                COMXML.Attributes.Append(attribute);

                string dataBits = cI510SlaveJToken.Value<string>(string.Format("COM{0}DataBit", index));
                attribute = doc.CreateAttribute("databits");
                attribute.Value = dataBits;
                COMXML.Attributes.Append(attribute);

                string parity = cI510SlaveJToken.Value<string>(string.Format("COM{0}Parity", index));
                attribute = doc.CreateAttribute("parity");
                attribute.Value = parity;
                COMXML.Attributes.Append(attribute);

                string stopBits = cI510SlaveJToken.Value<string>(string.Format("COM{0}StopBit", index));
                attribute = doc.CreateAttribute("stopbits");
                attribute.Value = stopBits;
                COMXML.Attributes.Append(attribute);

                string delayTime = cI510SlaveJToken.Value<string>(string.Format("COM{0}DelayTime", index));
                attribute = doc.CreateAttribute("delay_time");
                attribute.Value = delayTime;
                COMXML.Attributes.Append(attribute);

                // COM0Timeout and COM1Timeout are JSON integers from the reader and are written as
                // their decimal text.
                string timeOut = cI510SlaveJToken.Value<string>(string.Format("COM{0}Timeout", index));
                attribute = doc.CreateAttribute("timeout");
                attribute.Value = timeOut;
                COMXML.Attributes.Append(attribute);

                string enable = cI510SlaveJToken.Value<string>(string.Format("COM{0}Enable", index));
                attribute = doc.CreateAttribute("enable");
                attribute.Value = enable;
                COMXML.Attributes.Append(attribute);

                // COM elements are appended in index order, so COM 0 precedes COM 1 inside SLAVE,
                // after the TCP element.
                SLAVEXML.AppendChild(COMXML);
            }

            return SLAVEXML;
		}
	}
}
