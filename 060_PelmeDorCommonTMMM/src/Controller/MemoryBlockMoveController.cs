/*
 * Offers the same IsMovable and Move pair as the /TMMM/Group controller, but under /Memory/Block
 * and backed by IMemoryBlockMoveService, a separate interface with identical signatures.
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
    [AppController("/Memory/Block")]
    public class MemoryBlockMoveController
    {
        [AppResource("MemoryBlockMoveService")]
        public IMemoryBlockMoveService BlockService;

        [AppUri("IsMovable")]
        public bool IsMovable([AppParameter]JToken param)
        {
            return BlockService.IsMovable(param);
        }

        /// <summary>
        /// Move does not consult IsMovable here; any such check is left to the service.
        /// </summary>
        [AppUri("Move")]
        public void Move([AppParameter]JToken param)
        {
            BlockService.Move(param);
        }
    }
}
