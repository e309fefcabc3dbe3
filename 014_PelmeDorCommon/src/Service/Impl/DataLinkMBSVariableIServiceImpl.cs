/*
 * Adds one MBS variable from a single token that carries both ParentId and the variable fields. It
 * wraps ParentId in a new parent parameter and passes that to the C service, together with the
 * whole original token as the variable data. It returns the C service's id, or null.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableIService", Type = typeof(IDataLinkMBSVariableIService))]
    public class DataLinkMBSVariableIServiceImpl : IDataLinkMBSVariableIService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource("DataLinkMBSVariableCService")]
        public IDataLinkMBSVariableCService VariableService;

        #endregion

        //---------------------------------------------------------------------------------------

        public string AddVariable(JToken param)
        {
            log.Debug("添加MBS变量...");

            string mbsId = param.Value<string>("ParentId");

            // Only ParentId is copied here, because the C service fills in the group fields from
            // the MBS it loads.
            JToken addVariableParam = new JObject();
            addVariableParam["ParentId"] = mbsId;

            string variableId = VariableService.AddVariable(addVariableParam, param);

            log.Debug("添加完成");
            return variableId;
        }
    }
}
