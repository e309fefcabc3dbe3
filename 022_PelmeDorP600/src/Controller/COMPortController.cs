/*
 * Exposes COM port operations on the controller registered under "/COM" by forwarding each call to
 * an ICOMPortService. Parameters pass through unchanged and results come straight back. The
 * controller checks nothing itself, so empty, null or malformed input reaches the service exactly
 * as given. It keeps no state of its own beyond the service reference.
 */
namespace PelmeDor.P600.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.P600.Service;

    [AppController("/COM")]
    public class COMPortController
    {
        /// <summary>
        /// This field is never assigned in this class. It must be supplied from outside under the
        /// resource name "COMPortService" before any call is made, or every method throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("COMPortService")]
        public ICOMPortService PortService;

        [AppUri("AddPort")]
        public string AddPort([AppParameter]JToken param)
        {
            return this.PortService.AddPort(param);
        }

        [AppUri("UpdatePort")]
        public void UpdatePort([AppParameter]JToken param)
        {
            this.PortService.UpdatePort(param);
        }

        [AppUri("UpdateEnable")]
        public void UpdateEnable([AppParameter]JToken param)
        {
            this.PortService.UpdateEnable(param);
        }

        [AppUri("DeletePortList")]
        public void DeletePortList([AppParameter]string param)
        {
            this.PortService.DeletePortList(param);
        }

        [AppUri("GetPort")]
        public JToken GetPort([AppParameter]string param)
        {
            return this.PortService.GetPort(param);
        }

        /// <summary>
        /// This is the only lookup here that takes a JSON token instead of a string. Whatever
        /// fields it carries are read by the service, not by this controller.
        /// </summary>
        [AppUri("GetPortByType")]
        public JToken GetPortByType([AppParameter] JToken param)
        {
            return this.PortService.GetPortByType(param);
        }

        /// <summary>
        /// The string parameter goes to the service as it stands. What an empty or null value
        /// selects is up to the service.
        /// </summary>
        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter]string param)
        {
            return this.PortService.GetPortList(param);
        }
    }
}
