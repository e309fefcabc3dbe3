/*
 * Offers list add and list delete behind one service by forwarding each call unchanged to the E
 * and F services. It holds no state and no logic of its own, so all behaviour, including how empty
 * input and errors are handled, comes from the services it delegates to.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableGService", Type = typeof(IDataLinkMBSVariableGService))]
    public class DataLinkMBSVariableGServiceImpl : IDataLinkMBSVariableGService
    {
        #region <<AppResource>>

        [AppResource("DataLinkMBSVariableEService")]
        public IDataLinkMBSVariableEService VariableEService;

        [AppResource("DataLinkMBSVariableFService")]
        public IDataLinkMBSVariableFService VariableFService;

        #endregion

        //---------------------------------------------------------------------------------------

        public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            VariableEService.AddVariableList(addVariableListParam, variableJArray);
        }

        public void DeleteVariableList(string param)
        {
            VariableFService.DeleteVariableList(param);
        }
    }
}
