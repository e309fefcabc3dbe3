/*
 * Adds and reads ModBus storage areas through AreaService; there is no update or delete route
 * here. Add returns a string, and areas can be read by a string key, by name in a JToken, or as a
 * list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusStorageArea")]
    public class ModBusStorageAreaController
    {
        [AppResource("ModBusStorageAreaService")]
        public IModBusStorageAreaService AreaService;

        [AppUri("AddArea")]
        public string AddArea([AppParameter]JToken param)
        {
            return AreaService.AddArea(param);
        }

        [AppUri("GetArea")]
        public JToken GetArea([AppParameter]string param)
        {
            return AreaService.GetArea(param);
        }

        /// <summary>
        /// Name lookup takes a JToken, unlike GetArea's string.
        /// </summary>
        [AppUri("GetAreaByName")]
        public JToken GetAreaByName([AppParameter]JToken param)
        {
            return AreaService.GetAreaByName(param);
        }

        [AppUri("GetAreaList")]
        public JArray GetAreaList([AppParameter]string param)
        {
            return AreaService.GetAreaList(param);
        }
    }
}
