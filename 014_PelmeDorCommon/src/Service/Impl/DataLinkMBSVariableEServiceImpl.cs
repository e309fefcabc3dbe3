/*
 * Adds a list of MBS variables by calling the A service once per element, always with the same
 * shared parent parameter. The returned ids are discarded, and an element whose add returns null
 * does not stop the loop. The caller therefore learns nothing about which entries were stored.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableEService", Type = typeof(IDataLinkMBSVariableEService))]
    public class DataLinkMBSVariableEServiceImpl : IDataLinkMBSVariableEService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource("DataLinkMBSVariableAService")]
        public IDataLinkMBSVariableAService VariableService;

        #endregion

        //---------------------------------------------------------------------------------------

        public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加MBS变量列表...");

            // A null or empty array does nothing apart from writing the log lines.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                foreach (JToken variableJToken in variableJArray)
                {
                    VariableService.AddVariable(addVariableListParam, variableJToken);
                }
            }

            log.Debug("添加完成");
        }
    }
}
