/*
 * Exposes the Alloc, Malloc and Free block actions under /Memory/Block/Action2. Each action passes
 * its parameter unchanged to IDataLinkMemoryBlockAction2Service and returns whatever that service
 * returns, keeping no state of its own.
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
    [AppController("/Memory/Block/Action2")]
    public class MemoryBlockAction2Controller
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when an action runs, the call throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("DataLinkMemoryBlockAction2Service")]
        public IDataLinkMemoryBlockAction2Service BlockService;

        [AppUri("Alloc")]
        public string AllocBlock([AppParameter]JToken param)
        {
            return BlockService.AllocBlock(param);
        }

        [AppUri("Malloc")]
        public string MallocBlock([AppParameter]JToken param)
        {
            return BlockService.MallocBlock(param);
        }

        [AppUri("Free")]
        public void FreeBlock([AppParameter]string param)
        {
            BlockService.FreeBlock(param);
        }
    }
}
