/*
 * Returns the position list that the injected service builds for the given string. Both the string
 * and the resulting JSON array pass through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/ModBus/PLC/Position")]
    public class ModBusPLCDevicePositionController
    {

        [AppResource("ModBusPLCDevicePositionService")]
        public IModBusPLCDevicePositionService PositionService;

        [AppUri("GetPositionList")]
        public JArray GetPositionList([AppParameter] String param)
        {
            return PositionService.GetPositionList(param);
        }

    }

}
