/*
 * Turns gsd:ParameterRef nodes into JSON objects with a single key, ParameterTarget, read from the
 * attribute of that name. The list overload maps each node through the single-node overload. The
 * menu-item reader stores the resulting array under ParameterReferenceList.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDParameterReferenceXmlReader", Type = typeof(IGSDParameterReferenceXmlReader))]
    public class GSDParameterReferenceXmlReaderImpl : IGSDParameterReferenceXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数参考节点列表转化为参数参考视图列表...");
            // A null or empty input, or one that produces no views, returns null rather than an
            // empty JArray. Callers must check for null before reading Count.
            JArray referenceViewList = null;
            if (referenceNodeList != null && referenceNodeList.Count > 0)
            {
                referenceViewList = new JArray();
                foreach (XmlNode referenceNode in referenceNodeList)
                {
                    JToken referenceView = this.ToView(referenceNode, namespaceManager);
                    if (referenceView != null)
                    {
                        referenceViewList.Add(referenceView);
                    }
                }
            }
            log.Debug("转化完成");
            if (referenceViewList != null && referenceViewList.Count > 0)
            {
                return referenceViewList;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数参考节点转化为参数参考视图...");
            JToken view = new JObject();

            //ParameterTarget   允许修改
            String parameterTarget = null;
            // A missing ParameterTarget attribute still yields an object, with JSON null under
            // ParameterTarget, so no node is dropped from the list.
            XmlAttribute parameterTargetAttribute = referenceNode.Attributes["ParameterTarget"];
            if (parameterTargetAttribute != null)
            {
                parameterTarget = parameterTargetAttribute.Value;
            }
            view["ParameterTarget"] = parameterTarget;

            log.Debug("转化完成");
            return view;
        }
    }
}
