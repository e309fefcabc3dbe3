/*
 * Declares conversion of ETH XML into JSON views in the Single CM710 namespace, either per node
 * list or per single node.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P700.Remoter.Single.CM710
{
    /// <summary>
    /// ETHXmlReader
    /// </summary>
    public interface IETHXmlReader
    {
        JArray ToView(System.Xml.XmlNodeList ethNodeList);

        JToken ToView(System.Xml.XmlNode ethNode);

    }
}
