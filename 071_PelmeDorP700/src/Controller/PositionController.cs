/*
 * Serves slave device positions under /Slave/Position. Its single action passes the string
 * parameter to the service bound as SlaveDevicePositionService and returns the array it gets back.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/Slave/Position")]
    public class PositionController
    {   
        [AppResource("SlaveDevicePositionService")]
        public ISlaveDevicePositionService PositionService;
        [AppUri("GetPositionList")]
        public JArray GetPositionList([AppParameter]string param)
        {
            return PositionService.GetPositionList(param);
        }
    }
}
