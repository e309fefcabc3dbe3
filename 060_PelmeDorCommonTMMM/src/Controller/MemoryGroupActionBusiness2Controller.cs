/*
 * Exposes group allocation and release under /TMMM, forwarding AllocGroup's JToken and FreeGroup's
 * string to IMemoryGroupActionBusiness2Service.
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
    [AppController("/TMMM")]
    public class MemoryGroupActionBusiness2Controller
    {
        [AppResource("MemoryGroupActionBusiness2Service")]
        public IMemoryGroupActionBusiness2Service GroupService;

        /// <summary>
        /// Returns the service's string unchanged; FreeGroup returns nothing, so a failed release
        /// shows up only if the service throws.
        /// </summary>
        [AppUri("AllocGroup")]
        public string AllocGroup([AppParameter]JToken param)
        {
            return GroupService.AllocGroup(param);
        }

        [AppUri("FreeGroup")]
        public void FreeGroup([AppParameter]string param)
        {
            GroupService.FreeGroup(param);
        }
    }
}
