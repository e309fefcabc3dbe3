/*
 * Forwards the string parameter of an AddCPUByName request to the injected service. The
 * /Business/CPU path is shared with other controllers that declare different URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/CPU")]
    public class DataLinkCPUCBusinessController
    {

        [AppResource("DataLinkCPUCBusinessService")]
        public IDataLinkCPUCBusinessService CPUService;

        [AppUri("AddCPUByName")]
        public void AddCPUByName([AppParameter] String param)
        {
            CPUService.AddCPUByName(param);
        }

    }

}
