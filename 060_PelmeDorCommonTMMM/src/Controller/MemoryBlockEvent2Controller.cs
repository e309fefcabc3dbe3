/*
 * Forwards the Released notification for a memory block, received as one string parameter, to
 * IDataLinkMemoryBlockEvent2Service; nothing is returned and no state is held beyond the service
 * reference.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
    [AppController("/Memory/Block/Event2")]
    public class MemoryBlockEvent2Controller
    {
        [AppResource("DataLinkMemoryBlockEvent2Service")]
        public IDataLinkMemoryBlockEvent2Service BlockService;

        [AppUri("Released")]
        public void Released([AppParameter]string param)
        {
            BlockService.Released(param);
        }
    }
}
