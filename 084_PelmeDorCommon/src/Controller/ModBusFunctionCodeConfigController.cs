/*
 * Reads ModBus function codes from CodeService: either the whole list without a parameter, or one
 * code looked up by a string sign.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/FunctionCode")]
    public class ModBusFunctionCodeConfigController
    {
        [AppResource("ModBusFunctionCodeConfigService")]
        public IModBusFunctionCodeConfigService CodeService;

        /// <summary>
        /// Takes no AppParameter, so the list does not depend on request input.
        /// </summary>
        [AppUri("GetCodeList")]
        public JArray GetCodeList()
        {
            return CodeService.GetCodeList();
        }

        [AppUri("GetCodeBySign")]
        public JToken GetCodeBySign([AppParameter]string param)
        {
            return CodeService.GetCodeBySign(param);
        }
    }
}
