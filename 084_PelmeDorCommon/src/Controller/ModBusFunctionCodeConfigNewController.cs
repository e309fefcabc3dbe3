/*
 * Provides function code lookups from a separate service. It returns plain lists of codes and of
 * registers, and one code chosen by register type and IO type together, both carried in a single
 * JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/FunctionCodeNew")]
    public class ModBusFunctionCodeConfigNewController
    {
        [AppResource("ModBusFunctionCodeConfigNewService")]
        public IModBusFunctionCodeConfigNewService CodeService;

        [AppUri("GetCodeList")]
        public JArray GetCodeList()
        {
            return CodeService.GetCodeList();
        }

        [AppUri("GetRegisterList")]
        public JArray GetRegisterList()
        {
            return CodeService.GetRegisterList();
        }

        /// <summary>
        /// One JToken carries both keys, since the method has only one parameter.
        /// </summary>
        [AppUri("GetCodeByRegisterTypeAndIOType")]
        public JToken GetCodeByRegisterTypeAndIOType([AppParameter]JToken param)
        {
            return CodeService.GetCodeByRegisterTypeAndIOType(param);
        }
    }
}
