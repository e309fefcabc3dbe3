/*
 * Handles variables under "/MBS" by delegating each operation to VariableService. Add and update
 * take a JToken, while delete, delete-list, get, get-list and count each take one string. The
 * controller holds no state, so every call stands alone and every result comes straight from the
 * service.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSVariableController
    /// </summary>
    [AppController("/MBS")]
    public class MBSVaraibleController
    {
        /// <summary>
        /// VariableService
        /// </summary>
        [AppResource("MBSVariableService")]
        public IMBSVariableService VariableService;

        /// <summary>
        /// AddVariable
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>variable id</returns>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter]JToken param)
        {
            // The service's string is returned unchanged, and the controller does not check the
            // token first.
            return VariableService.AddVariable(param);
        }

        /// <summary>
        /// UpdateVariable
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            // There is no separate parameter, so anything that identifies the variable must be
            // inside the JToken.
            VariableService.UpdateVariable(param);
        }

        /// <summary>
        /// DeleteVariable
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            // The string is passed on unchecked, so an empty or unknown value is handled by the
            // service.
            VariableService.DeleteVariable(param);
        }

        /// <summary>
        /// DeleteVariableList
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter]string param)
        {
            // Takes one string, like DeleteVariable. Which variables it removes depends entirely
            // on how the service reads that string.
            VariableService.DeleteVariableList(param);
        }

        /// <summary>
        /// GetVariable
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]string param)
        {
            // Returns a single JToken for the string, as the service builds it.
            return VariableService.GetVariable(param);
        }

        /// <summary>
        /// GetVariableList
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JArray</returns>
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            // Returns a JArray, whereas GetVariable returns a single JToken for its string.
            return VariableService.GetVariableList(param);
        }

        /// <summary>
        /// GetVariableCount
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>int</returns>
        [AppUri("GetVariableCount")]
        public int GetVariableCount([AppParameter]string param)
        {
            // The int comes straight from the service; the controller does not count the items of
            // GetVariableList itself.
            return VariableService.GetVariableCount(param);
        }
    }
}
