using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableCService", Type = typeof(IDataLinkMBSVariableCService))]
    public class DataLinkMBSVariableCServiceImpl : IDataLinkMBSVariableCService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkMBSHelper")]
        public IDataLinkMBSHelper MBSHelper;

        [AppResource("DataLinkMBSVariableAService")]
        public IDataLinkMBSVariableAService VariableService;

        #endregion

        //---------------------------------------------------------------------------------------

        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加MBS变量...");

            string variableId = null;

            {
                string mbsId = addVariableParam.Value<string>("ParentId");

                {
                    log.Debug("获取需要添加变量的MBS");
                    // GetMBS returns null after a request error or a non-JToken reply. Both cases
                    // end here, and the A service is not called.
                    JToken mbsJToken = MBSHelper.GetMBS(mbsId);

                    if (mbsJToken == null)
                    {
                        log.Error("无法获取需要添加变量的MBS");
                    }
                    else
                    {
                        string mbsName = mbsJToken.Value<string>("GlobalName");

                        // Cloning leaves the caller's addVariableParam unchanged while the two
                        // group fields are added.
                        JToken addGVariableParam = addVariableParam.DeepClone();
                        addGVariableParam["GGroupId"] = mbsId;
                        addGVariableParam["GGroupName"] = mbsName;

                        variableId = VariableService.AddVariable(addGVariableParam, variableJToken);
                    }
                }
            }

            log.Debug("添加完成");
            return variableId;
        }
    }
}
