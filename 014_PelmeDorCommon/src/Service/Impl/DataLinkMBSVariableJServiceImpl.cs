/*
 * Deletes MBS variables one at a time from a JSON array of ids by calling the D service for each
 * id. Each deletion therefore fetches its own stored record and releases its own global variable.
 * A deletion that fails inside the called services is logged there, and the loop moves on to the
 * next id.
 */
using System.Collections.Generic;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableJService", Type = typeof(IDataLinkMBSVariableJService))]
    public class DataLinkMBSVariableJServiceImpl : IDataLinkMBSVariableJService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource("DataLinkMBSVariableDService")]
        public IDataLinkMBSVariableDService VariableService;

        #endregion

        //---------------------------------------------------------------------------------------

        public void DeleteVariableList(JArray param)
        {
            log.Debug("删除MBS变量列表...");

            if (param != null && param.Count > 0)
            {
                // Duplicate ids are not removed, so a repeated id is passed to the D service once
                // for each time it appears.
                List<string> variableIdList = param.ToObject<List<string>>();

                if (variableIdList != null && variableIdList.Count > 0)
                {
                    foreach (string variableId in variableIdList)
                    {
                        VariableService.DeleteVariable(variableId);
                    }
                }
            }

            log.Debug("删除完成");
        }
    }
}
