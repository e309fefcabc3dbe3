/*
 * Turns a profile XML element into a JObject view. The namespace declarations and the schema
 * location are copied from the element's attributes, with fixed defaults when an attribute is
 * absent. The header and body child elements are passed to the two injected readers, and their
 * results are stored under ProfileHeader and ProfileBody.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService( Name = "GSDISO15745ProfileXmlReader", Type = typeof( IGSDISO15745ProfileXmlReader ) )]
    public class GSDISO15745ProfileXmlReaderImpl : IGSDISO15745ProfileXmlReader
    {

        [AppResource( "GSDProfileHeaderXmlReader" )]
        public IGSDProfileHeaderXmlReader ProfileHeaderXmlReader;

        [AppResource( "GSDProfileBodyXmlReader" )]
        public IGSDProfileBodyXmlReader ProfileBodyXmlReader;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// namespaceManager must bind the gsd prefix, since both child lookups use it. A child that
        /// is missing, or whose reader returns null, leaves its key out of the view, while Xmlns,
        /// Xsi and SchemaLocation are always set.
        /// </summary>
        public JToken ToView(XmlNode profileNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug( "将标准15745简要节点转化为标准15745简要视图..." );
            JToken view = new JObject();

            string xmlns = @"http://www.profibus.com/GSDML/2003/11/DeviceProfile";
            // Looked up by qualified name, so xmlns and xmlns:xsi are read as ordinary attributes
            // of the element.
            XmlAttribute xmlnsAttribute = profileNode.Attributes[ "xmlns" ];
            if( xmlnsAttribute != null )
            {
                xmlns = xmlnsAttribute.Value;
            }
            view[ "Xmlns" ] = xmlns;

            string xsi = @"http://www.w3.org/2001/XMLSchema-instance";
            XmlAttribute xsiAttribute = profileNode.Attributes[ "xmlns:xsi" ];
            if( xsiAttribute != null )
            {
                xsi = xsiAttribute.Value;
            }
            view[ "Xsi" ] = xsi;

            string schemaLocation = @"http://www.profibus.com/GSDML/2003/11/DeviceProfile ..\XSD\GSDML-DeviceProfile-V2.35.xsd";
            XmlAttribute schemaLocationAttribute = profileNode.Attributes[ "xsi:schemaLocation" ];
            if( schemaLocationAttribute != null )
            {
                schemaLocation = schemaLocationAttribute.Value;
            }
            view[ "SchemaLocation" ] = schemaLocation;
            
            {
                XmlNode profileHeaderNode = profileNode.SelectSingleNode( "gsd:ProfileHeader", namespaceManager );
                if( profileHeaderNode != null )
                {
                    JToken profileHeaderView = ProfileHeaderXmlReader.ToView( profileHeaderNode, namespaceManager );
                    if( profileHeaderView != null )
                    {
                        view[ "ProfileHeader" ] = profileHeaderView;
                    }
                }
            }

            {
                XmlNode profileBodyNode = profileNode.SelectSingleNode( "gsd:ProfileBody", namespaceManager );
                if( profileBodyNode != null )
                {
                    JToken profileBodyView = ProfileBodyXmlReader.ToView( profileBodyNode, namespaceManager );
                    if( profileBodyView != null )
                    {
                        view[ "ProfileBody" ] = profileBodyView;
                    }
                }
            }
            log.Debug( "转化完成" );
            return view;
        }
    }
}
