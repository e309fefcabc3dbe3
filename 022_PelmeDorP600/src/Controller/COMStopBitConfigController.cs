/*
 * Routes requests under /COM/StopBit to COMStopBitConfigService. The AppUri value GetStopBitList
 * is attached to the method GetAllStopBit, so the URI name and the method name differ.
 */
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;
using Mimevan.Tools.App.Local;
using PelmeDor.P600.Service;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P600.Controller
{
    [AppController("/COM/StopBit")]
    public class COMStopBitConfigController
    {

        [AppResource("COMStopBitConfigService")]
        public ICOMStopBitConfigService StopBitService;

        [AppUri("GetStopBitList")]
        public JArray GetAllStopBit()
        {
            // With the COMStopBitConfigService shown here, this is null when the table has no
            // entries, and the name lookup is null for an unknown name.
            return StopBitService.GetStopBitList();
        }
        
        [AppUri("GetStopBitByName")]
        public JToken GetStopBitByName([AppParameter] String param)
        {
            return StopBitService.GetStopBitByName(param);
        }

    }
}
