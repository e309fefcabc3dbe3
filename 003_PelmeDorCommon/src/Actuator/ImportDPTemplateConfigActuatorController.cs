/*
 * Exposes AddConfig under the /Actuator/DP/Template route. The request parameter goes unchanged to
 * the actuator service, and the config id it returns is passed back, which may be null.
 */
using System.Data.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Linq.Expressions;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using TorvoLin.Common.TATK;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Actuator;
namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/DP/Template")]
    public class ImportDPTemplateConfigActuatorController
    {
        /// <summary>
        /// Resolved by name, matching the Names entry on the actuator's AppService attribute.
        /// </summary>
        [AppResource("ImportDPTemplateConfigActuator")]
        public IImportDPTemplateConfigActuator ConfigService;

        [AppUri("AddConfig")]
        public string AddConfig(//导入DP配置模板
            [AppParameter] JToken param
            )
        {
            var configId = ConfigService.AddConfig(param);
            return configId;
        }
    }
}
