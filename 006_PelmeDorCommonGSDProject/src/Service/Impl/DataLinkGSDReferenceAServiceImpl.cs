/*
 * Stores parameter references for a parent record and links each one to a value entry and a text.
 * AddReferenceList numbers the array elements in order and hands each to AddReference with the
 * shared parent parameter, which supplies ParentId and FileId. AddReference copies the element's
 * fields into a new request and asks the server to create the reference. Once it has an id, it
 * links that id to the value item named by ValueItemTarget and to the text named by TextId. It
 * returns the new id, or null when the server gave none.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDReferenceAService", Type = typeof(IDataLinkGSDReferenceAService))]
    public class DataLinkGSDReferenceAServiceImpl : IDataLinkGSDReferenceAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Injected by registered name; used only when a reference names a ValueItemTarget.
        /// </summary>
        [AppResource("Project.DataLinkGSDValueReferenceAService")]
        public IDataLinkGSDValueReferenceAService ValueReferenceService;
        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        public void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray)
        {
            log.Debug("添加项目的GSD参数列表...");
            // A null or empty array skips numbering and sends nothing.
            if (referenceJArray == null) goto _exitAddReferenceList;
            if (referenceJArray.Count < 1) goto _exitAddReferenceList;

            // Numbering restarts at 0 on each call, so order numbers are positions within this
            // array only.
            int orderNumber = 0;
            foreach (JToken referenceJToken in referenceJArray)
            {
                // Written into the caller's own token before it is passed on, overwriting any
                // OrderNumber it already had; three references become 0, 1 and 2. A failed add
                // still uses up its number, so the stored numbers can have gaps.
                referenceJToken["OrderNumber"] = orderNumber++;
                AddReference(addReferenceListParam, referenceJToken);
            }
        _exitAddReferenceList:;
            log.Debug("添加完成");
        }
        public string AddReference(JToken addReferenceParam, JToken referenceJToken)
        {
            log.Debug("添加项目的GSD参数...");
            // Stays null until the Success callback receives a string id; it is also the return
            // value on the failure path.
            string referenceId = null;

            #region 获取参数
            // ParentId and FileId come from the shared parameter; every other field comes from the
            // reference element.
            string transportGSDReferenceParentId = addReferenceParam.Value<string>("ParentId");
            string fileId = addReferenceParam.Value<string>("FileId");
            string transportGSDReferenceGSDId = referenceJToken.Value<string>("GSDId");
            string textId = referenceJToken.Value<string>("TextId");
            string valueItemTarget = referenceJToken.Value<string>("ValueItemTarget");
            int byteOffset = referenceJToken.Value<int>("ByteOffset");
            int bitOffset = referenceJToken.Value<int>("BitOffset");
            int bitLength = referenceJToken.Value<int>("BitLength");
            int length = referenceJToken.Value<int>("Length");
            string dataType = referenceJToken.Value<string>("DataType");
            string defaultValue = referenceJToken.Value<string>("DefaultValue");
            string allowedValues = referenceJToken.Value<string>("AllowedValues");
            bool changeable = referenceJToken.Value<bool>("Changeable");
            bool visible = referenceJToken.Value<bool>("Visible");
            // Read back from the element, so AddReferenceList's numbering reaches the server
            // through this field; a direct caller supplies its own value.
            int transportGSDReferenceOrderNumber = referenceJToken.Value<int>("OrderNumber");
            #endregion
            #region 调用数据库模块添加项目的GSD参数
            {
                log.Debug("调用数据库模块添加项目的GSD参数");
                // FileId is not part of this request; it goes only to the value and text links
                // below.
                JToken transportGSDReferenceParam = new JObject();
                transportGSDReferenceParam["ParentId"] = transportGSDReferenceParentId;
                transportGSDReferenceParam["GSDId"] = transportGSDReferenceGSDId;
                transportGSDReferenceParam["TextId"] = textId;
                transportGSDReferenceParam["ValueItemTarget"] = valueItemTarget;
                transportGSDReferenceParam["ByteOffset"] = byteOffset;
                transportGSDReferenceParam["BitOffset"] = bitOffset;
                transportGSDReferenceParam["BitLength"] = bitLength;
                transportGSDReferenceParam["Length"] = length;
                transportGSDReferenceParam["DataType"] = dataType;
                transportGSDReferenceParam["DefaultValue"] = defaultValue;
                transportGSDReferenceParam["AllowedValues"] = allowedValues;
                transportGSDReferenceParam["Changeable"] = changeable;
                transportGSDReferenceParam["Visible"] = visible;
                transportGSDReferenceParam["OrderNumber"] = transportGSDReferenceOrderNumber;
                ServerClient
                .CreateRequest("/Project/GSD/AddReference", transportGSDReferenceParam)
                .Success(delegate (object referenceIdObject)
                {
                    log.Debug("数据库模块成功添加项目的GSD参数");
                    referenceId = referenceIdObject as string;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD参数");
                })
                .Request();
            }
            #endregion

            // Without an id no link can be made, so both links are skipped and null is returned.
            if (string.IsNullOrEmpty(referenceId))
            {
                log.Error("无法添加项目的GSD参数");
                goto _exitAddReference;
            }

            #region 添加项目的GSD参数的数值引用
            // ValueItemTarget is sent as the link's ValueId; a null or empty target means the
            // reference gets no value link.
            if (!string.IsNullOrEmpty(valueItemTarget))
            {
                log.Debug("添加项目的GSD值引用");
                JToken transportGSDValueRefParam = new JObject();
                transportGSDValueRefParam["ParentId"] = referenceId;
                transportGSDValueRefParam["FileId"] = fileId;
                transportGSDValueRefParam["ValueId"] = valueItemTarget;
                ValueReferenceService.AddReference(transportGSDValueRefParam);
            }
            #endregion

            #region 添加项目的GSD参数的文本引用
            // Added for every stored reference, with TextId passed as it was read from the
            // element.
            log.Debug("添加项目的GSD文本引用");
            JToken transportGSDTextRefParam = new JObject();
            transportGSDTextRefParam["ParentId"] = referenceId;
            transportGSDTextRefParam["FileId"] = fileId;
            transportGSDTextRefParam["TextId"] = textId;
            TextReferenceService.AddReference(transportGSDTextRefParam);
            #endregion

        _exitAddReference:;
            log.Debug("添加完成");
            return referenceId;
        }
    }
}
