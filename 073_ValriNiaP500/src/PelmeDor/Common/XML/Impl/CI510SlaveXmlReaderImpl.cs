/*
 * Reads one CI510 slave element of an XML configuration into a flat JSON object. Attributes on the
 * element and on its TCP and COM children are copied into keys such as Position, Protocol, TCPPort
 * and COM0Speed through COM1Enable. Every absent value except Position falls back to a fixed
 * default, so the output always has the same set of keys. CI510SlaveXmlWriterImpl reads these keys
 * to build the element again. Timeouts are parsed to integers; all other values stay text.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using ValriNia.P500;
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
namespace PelmeDor.Common.XML.Impl
{
    [AppService( Name = "CI510SlaveXmlReader", Type = typeof( ICI510SlaveXmlReader ) )]
    public class CI510SlaveXmlReaderImpl : ICI510SlaveXmlReader
	{
        /// <summary>
        /// cI510SlaveNode must not be null. An element with no attributes or children yields
        /// Position null, Protocol TRUBUS_TCP and TCP port 502 with timeout 1000. Both COM ports
        /// then get 9600 baud, 8 data bits, no parity, 1 stop bit, delay 0, enable 0 and timeout
        /// 1000.
        /// </summary>
        public JToken ToView(XmlNode cI510SlaveNode)
		{
			JToken CI510SlaveJToken = new JObject();
			//-----------------------------------------------
			string position = null;
			{
				// slave_id has no default; when it is absent, Position is stored as a JSON null.
				XmlAttribute attribute = cI510SlaveNode.Attributes [ "slave_id" ];
				if ( attribute != null ) {
					position = attribute.Value;
				}
			}
			CI510SlaveJToken [ "Position" ] = position;
			//-----------------------------------------------
			string protocol = ModbusProtocolEnum.TRUBUSTCP;
			{
				// The mode attribute is copied as written, with no check that it equals one of the
				// ModbusProtocolEnum values.
				XmlAttribute attribute = cI510SlaveNode.Attributes [ "mode" ];
				if ( attribute != null ) {
					protocol = attribute.Value;
				}
			}
			CI510SlaveJToken[ "Protocol" ] = protocol;
            //-----------------------------------------------
            int tcpTimeOut = 1000;
            string tcpPort = "502";
            // SelectSingleNode takes the first TCP child; any later TCP children are ignored.
            XmlNode tcpNode = cI510SlaveNode.SelectSingleNode( "TCP" );
            if (tcpNode != null)
            {
                XmlAttribute attribute = tcpNode.Attributes["timeout"];
                if (attribute != null)
                {
                    string valueString = attribute.Value;
                    if (valueString != null && valueString.Length > 0)
                    {
                        // int.Parse throws FormatException for non-numeric text such as 1s, and
                        // OverflowException for values beyond the int range; an empty timeout
                        // keeps 1000.
                        tcpTimeOut = int.Parse(valueString);
                    }
                }
                attribute = tcpNode.Attributes["tcp_port"];
                if (attribute != null)
                {
                    tcpPort = attribute.Value;
                }
            }
            CI510SlaveJToken["TCPPort"] = tcpPort;              
            CI510SlaveJToken["TCPTimeout"] = tcpTimeOut;
            //-----------------------------------------------
            string com0Port = "COM0";
            // Both COM ports start from the same defaults. Only values found on matching COM
            // children replace them, e.g. a single COM element with port 1 and speed 19200 sets
            // COM1Speed to 19200 and leaves every COM0 key at its default.
            string com0Speed = "9600";
            string com0DataBit = "8";
            string com0Parity = "None";
            string com0StopBit = "1";
            string com0DelayTime = "0";
            string com0Enable = "0";
            int com0Timeout = 1000;

            string com1Port = "COM1";
            string com1Speed = "9600";
            string com1DataBit = "8";
            string com1Parity = "None";
            string com1StopBit = "1";
            string com1DelayTime = "0";
            string com1Enable = "0";
            int com1Timeout = 1000;

            // COM children are processed in document order. When two carry the same port, the
            // later one wins attribute by attribute, and attributes it lacks keep the earlier
            // values.
            XmlNodeList comNodeList = cI510SlaveNode.SelectNodes("COM");
            if (comNodeList != null && comNodeList.Count > 0)
            {
                for (int index = 0; index < comNodeList.Count; index++)
                {
                    XmlNode comNode = comNodeList[index];

                    // A COM element without a port attribute counts as port 0. Any port value
                    // other than the exact text 0 counts as port 1, so port values of 2 or " 0"
                    // both fill the COM1 keys.
                    string portString = "0";
                    XmlAttribute attribute = comNode.Attributes["port"];
                    if (attribute != null)
                    {
                        portString = attribute.Value;
                    }
                    // The port names stay COM0 and COM1 whatever the element holds.
                    if (portString == "0")
                    {
                        com0Port = "COM0";
                    }
                    else
                    {
                        com1Port = "COM1";
                    }
                    // Unlike timeout, these text attributes are copied even when empty, so an
                    // empty enable stores an empty string instead of 0.
                    attribute = comNode.Attributes["enable"];
                    if (attribute != null)
                    {
                        if (portString == "0")
                        {
                            com0Enable = attribute.Value;
                        }
                        else
                        {
                            com1Enable = attribute.Value;
                        }
                    }
                    attribute = comNode.Attributes["speed"];
                    if (attribute != null)
                    {
                        if (portString == "0")
                        {
                            com0Speed = attribute.Value;
                        }
                        else
                        {
                            com1Speed = attribute.Value;
                        }
                    }
                   
                    attribute = comNode.Attributes["databits"];
                    if (attribute != null)
                    {
                        if (portString == "0")
                        {
                            com0DataBit = attribute.Value;
                        }
                        else
                        {
                            com1DataBit = attribute.Value;
                        }
                    }
                           
                    attribute = comNode.Attributes["parity"];
                    if (attribute != null)
                    {
                        if (portString == "0")
                        {
                            com0Parity = attribute.Value;
                        }
                        else
                        {
                            com1Parity = attribute.Value;
                        }
                    }

                    attribute = comNode.Attributes["stopbits"];
                    if (attribute != null)
                    {
                        if (portString == "0")
                        {
                            com0StopBit = attribute.Value;
                        }
                        else
                        {
                            com1StopBit = attribute.Value;
                        }
                    }

                    attribute = comNode.Attributes["delay_time"];
                    if (attribute != null)
                    {
                        if (portString == "0")
                        {
                            com0DelayTime = attribute.Value;
                        }
                        else
                        {
                            com1DelayTime = attribute.Value;
                        }
                    }
                    attribute = comNode.Attributes["timeout"];
                    if (attribute != null)
                    {
                        string valueString = attribute.Value;
                        // An empty timeout leaves the port's default of 1000; a non-numeric one
                        // throws, as for the TCP timeout.
                        if (valueString != null && valueString.Length > 0)
                        {
                            if (portString == "0")
                            {
                                com0Timeout = int.Parse(valueString);
                            }
                            else
                            {
                                com1Timeout = int.Parse(valueString);
                            }
                        }
                    }
                }
            }
            // All sixteen COM keys are written unconditionally. COM0Timeout and COM1Timeout are
            // JSON integers; the rest are strings.
            CI510SlaveJToken[ "COM0Port" ] = com0Port;
            CI510SlaveJToken[ "COM1Port" ] = com1Port;
            CI510SlaveJToken[ "COM0Speed" ] = com0Speed;
            CI510SlaveJToken[ "COM1Speed" ] = com1Speed;
            CI510SlaveJToken[ "COM0DataBit" ] = com0DataBit;
            CI510SlaveJToken[ "COM1DataBit" ] = com1DataBit;
            CI510SlaveJToken[ "COM0Parity" ] = com0Parity;
            CI510SlaveJToken[ "COM1Parity" ] = com1Parity;
            CI510SlaveJToken[ "COM0StopBit" ] = com0StopBit;
            CI510SlaveJToken[ "COM1StopBit" ] = com1StopBit;
            CI510SlaveJToken[ "COM0DelayTime" ] = com0DelayTime;
            CI510SlaveJToken[ "COM1DelayTime" ] = com1DelayTime;
            CI510SlaveJToken[ "COM0Timeout" ] = com0Timeout;
            CI510SlaveJToken[ "COM1Timeout" ] = com1Timeout;
            CI510SlaveJToken["COM0Enable"] = com0Enable;
            CI510SlaveJToken["COM1Enable"] = com1Enable;      

			return CI510SlaveJToken;
		}
	}
}
