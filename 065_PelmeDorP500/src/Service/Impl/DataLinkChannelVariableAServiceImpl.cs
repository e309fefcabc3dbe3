/*
 * Creates one channel variable and then its matching global variable. It builds the name and
 * description from the parent channel and the variable entry, and stores the variable through
 * /Channel/AddVariable. Only when that returns an id does it pass the same name, type, OPC flag
 * and description, with the new id as DataId, to ChannelVariableCALVOMEXHelper.
 * DataLinkChannelVariableBServiceImpl builds both inputs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelVariableAService", Type = typeof(IDataLinkChannelVariableAService))]
    public class DataLinkChannelVariableAServiceImpl : IDataLinkChannelVariableAService
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Injected by the registered name ChannelVariableCALVOMEXHelper, which must match the
        /// AppService Name on that class.
        /// </summary>
        [AppResource("ChannelVariableCALVOMEXHelper")]
        public IChannelVariableCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// 添加通道变量
        /// </summary>
        /// <param name="addVariableParam">json对象，添加通道变量所需的参数，参见response.json</param>
        /// <param name="variableJToken">json对象，要添加的通道变量信息，参见response.json</param>
        /// <returns>通道变量ID</returns>
        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加通道变量...");

            string variableId = null;
            
            string  parentId = addVariableParam.Value<string>("ParentId");
            string  parentName = addVariableParam.Value<string>("ParentName");
            string  parentDescription = addVariableParam.Value<string>("ParentDescription");
            string  gGroupId = addVariableParam.Value<string>("GGroupId");
            string  gGroupName = addVariableParam.Value<string>("GGroupName");

            string  tabName = variableJToken.Value<string>("TabName");
            string  preName = variableJToken.Value<string>("PreName");
            string  dataType = variableJToken.Value<string>("DataType");
            bool    opc = variableJToken.Value<bool>("OPC");
            int     orderNumber = variableJToken.Value<int>("OrderNumber");
            
            // The name is parent name, underscore, prefix, so ParentName "M01_CH3" and PreName
            // "Val" give "M01_CH3_Val". A null part adds nothing.
            StringBuilder variableNameBuffer = new StringBuilder(parentName);
            variableNameBuffer.Append("_");
            variableNameBuffer.Append(preName);

            string nameValue = variableNameBuffer.ToString();

            // The description is ParentDescription plus " Variable(n)", so "Inlet" with
            // OrderNumber 2 gives "Inlet Variable(2)".
            StringBuilder descriptionBuffer = new StringBuilder(parentDescription);
            descriptionBuffer.Append(" Variable(");
            descriptionBuffer.Append(orderNumber.ToString());
            descriptionBuffer.Append(")");

            string descriptionValue = descriptionBuffer.ToString();

            log.Debug("调用数据库模块添加通道变量");

            JToken addVariableJToken = new JObject();
            addVariableJToken["ParentId"] = parentId;
            addVariableJToken["TabName"] = tabName;
            addVariableJToken["PreName"] = preName;
            addVariableJToken["Name"] = nameValue;
            addVariableJToken["DataType"] = dataType;
            addVariableJToken["OPC"] = opc;
            addVariableJToken["OrderNumber"] = orderNumber;
            addVariableJToken["Description"] = descriptionValue;

            // variableId is set only inside the Success callback and read right after Request, so
            // the check below relies on the callback having run by then. A result that is not a
            // string leaves it null.
            ServerClient.CreateRequest("/Channel/AddVariable", addVariableJToken)
                .Success((variableIdObject) =>
                {
                    log.Debug("数据库模块成功添加通道变量");

                    variableId = variableIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加通道变量");
                })
                .Request();
            
            // With no id there is nothing to link a global variable to, so the method returns null
            // and skips the helper.
            if (string.IsNullOrEmpty(variableId))
            {
                log.Error("无法添加通道变量");

                log.Debug("添加完成");

                return variableId;
            }

            log.Debug("添加通道变量的全局变量");

            JToken addTGVariableParam = new JObject();
            addTGVariableParam["GroupId"] = gGroupId;
            addTGVariableParam["GroupName"] = gGroupName;
            addTGVariableParam["DataId"] = variableId;
            addTGVariableParam["Name"] = nameValue;
            addTGVariableParam["DataType"] = dataType;
            addTGVariableParam["OPC"] = opc;
            addTGVariableParam["Description"] = descriptionValue;

            // The helper only logs its errors, so the id is returned even if the global variable
            // was not created.
            CALVOMEXHelper.AddVariable(addTGVariableParam);

            log.Debug("添加完成");

            return variableId;
        }
    }
}
