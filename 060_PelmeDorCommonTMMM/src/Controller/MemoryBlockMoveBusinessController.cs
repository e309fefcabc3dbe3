/*
 * Serves the IsMovable check and the Move action under /TMMM/Group by passing each JToken
 * parameter straight to IMemoryBlockMoveBusinessService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
    [AppController("/TMMM/Group")]
    public class MemoryBlockMoveBusinessController
    {
        [AppResource("MemoryBlockMoveBusinessService")]
        public IMemoryBlockMoveBusinessService BlockService;

        /// <summary>
        /// Returns the service's answer unchanged; nothing here ties this answer to a later Move
        /// call.
        /// </summary>
        [AppUri("IsMovable")]
        public bool IsMovable([AppParameter]JToken param)
        {
            return BlockService.IsMovable(param);
        }

        [AppUri("Move")]
        public void Move([AppParameter]JToken param)
        {
            BlockService.Move(param);
        }
    }
}
