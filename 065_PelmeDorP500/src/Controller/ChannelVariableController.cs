/*
 * Exposes channel variable add, delete, get and list under '/Channel', forwarding each parameter
 * unchanged to ChannelVariableService. It shares that path with ChannelGroupController, and its
 * URI names differ from the group ones. AddVariable returns the service's string result, and
 * DeleteVariable returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Channel")]
    public class ChannelVariableController
    {
        [AppResource("ChannelVariableService")]
        public IChannelVariableService VariableService;

        [AppUri("AddVariable")]
        public string AddVariable([AppParameter]JToken param)
        {
            return VariableService.AddVariable(param);
        }

        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            VariableService.DeleteVariable(param);
        }

        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]string param)
        {
            return VariableService.GetVariable(param);
        }

        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            return VariableService.GetVariableList(param);
        }
    }
}
