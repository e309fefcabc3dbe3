/*
 * Exposes adding a system variable and deleting one by name, passing each call and its result
 * straight through to the session service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SessionSystemVariableBBusinessService", Type = typeof(ISessionSystemVariableBBusinessService))]
    public class SessionSystemVariableBBusinessServiceImpl : ISessionSystemVariableBBusinessService
    {
        [AppResource("SessionSystemVariableBService")]
        public ISessionSystemVariableBService VariableService;

        /// <summary>
        /// The returned string comes unchanged from VariableService.AddVariable.
        /// </summary>
        public string AddVariable(JToken param)
        {
            return VariableService.AddVariable(param);
        }

        public void DeleteVariableByName(JToken param)
        {
            VariableService.DeleteVariableByName(param);
        }
    }
}
