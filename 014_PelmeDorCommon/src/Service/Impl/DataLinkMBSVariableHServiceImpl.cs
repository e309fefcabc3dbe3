/*
 * Adds a list of MBS variables read from param["VariableList"] under the MBS named by
 * param["ParentId"], and returns the ids that were stored. It loads the MBS once through the MBS
 * helper and builds one shared parent parameter, with GGroupId set to the MBS id and GGroupName
 * set to its GlobalName. It then passes that parameter, with each element, to the A service. Null
 * is returned when the list is missing or empty, when the MBS cannot be loaded, or when no element
 * was stored.
 */
using System.Collections.Generic;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableHService", Type = typeof(IDataLinkMBSVariableHService))]
    public class DataLinkMBSVariableHServiceImpl : IDataLinkMBSVariableHService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        #region <<AppResource>>

        [AppResource("DataLinkMBSHelper")]
        public IDataLinkMBSHelper MBSHelper;

        [AppResource("DataLinkMBSVariableAService")]
        public IDataLinkMBSVariableAService VariableService;

        #endregion

        public JArray AddVariableList(JToken param)
        {
            log.Debug("添加MBS变量列表...");

            JArray unknownVariableList = null;

            string mbsId = param.Value<string>("ParentId");

            // The 'as' cast gives null when VariableList is absent or is not an array, and the
            // next check treats that like an empty list.
            JArray variableJArray = param["VariableList"] as JArray;

            if (variableJArray != null && variableJArray.Count > 0)
            {
                // The MBS is loaded only when there is at least one variable, and only once for
                // the whole list.
                JToken mbsJToken = MBSHelper.GetMBS(mbsId);

                //无MBS
                if (mbsJToken == null)
                {
                    log.Error("无法获取需要添加变量的MBS");
                }
                else
                {
                    List<string> unknownVariableIdList = new List<string>();

                    string mbsGlobalName = mbsJToken.Value<string>("GlobalName");

                    JToken addVariableParam = new JObject();

                    addVariableParam["ParentId"] = mbsId;
                    addVariableParam["GGroupId"] = mbsId;
                    addVariableParam["GGroupName"] = mbsGlobalName;

                    foreach (JToken variableJToken in variableJArray)
                    {
                        string variableId = VariableService.AddVariable(addVariableParam, variableJToken);

                        // Only non-empty ids are collected, in input order. For inputs a, b, c
                        // where b fails, the result holds two ids, those of a and c.
                        if (!string.IsNullOrEmpty(variableId))
                        {
                            unknownVariableIdList.Add(variableId);
                        }
                    }

                    if (unknownVariableIdList.Count > 0)
                        unknownVariableList = JArray.FromObject(unknownVariableIdList);
                }
            }

            log.Debug("添加完成");

            if (unknownVariableList != null && unknownVariableList.Count > 0)
                return unknownVariableList;
            return null;
        }
    }
}
