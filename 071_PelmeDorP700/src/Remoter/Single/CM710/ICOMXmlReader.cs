/*
 * Declares conversion of COM XML into JSON views in the Single CM710 namespace, either per node
 * list or per single node.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P700.Remoter.Single.CM710
{
    /// <summary>
    /// COMXmlReader
    /// </summary>
    public interface ICOMXmlReader
    {
        JArray ToView(System.Xml.XmlNodeList comNodeList);

        JToken ToView(System.Xml.XmlNode comNode);

    }
}
