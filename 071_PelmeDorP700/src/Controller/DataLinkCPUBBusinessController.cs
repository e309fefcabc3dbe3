/*
 * Forwards the string parameter of a DeleteCPU request to the injected service. The /Business/CPU
 * path is shared with other controllers that declare different URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/CPU")]
    public class DataLinkCPUBBusinessController
    {

        [AppResource("DataLinkCPUBBusinessService")]
        public IDataLinkCPUBBusinessService CPUService;

        [AppUri("DeleteCPU")]
        public void DeleteCPU([AppParameter] String param)
        {
            CPUService.DeleteCPU(param);
        }

    }

}
