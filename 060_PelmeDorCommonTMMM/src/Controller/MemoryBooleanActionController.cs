/*
 * Passes group creation and variable append and delete requests to IMemoryBooleanActionService.
 * AppendGroup and DeleteVariable take a string, AppendVariable takes a JToken, and both append
 * actions return the service's string result.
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
    [AppController("/Memory/Boolean/Action")]
    public class MemoryBooleanActionController
    {
        /// <summary>
        /// Holds the boolean action service despite its field name, and it is not assigned in this
        /// class.
        /// </summary>
        [AppResource("MemoryBooleanActionService")]
        public IMemoryBooleanActionService BlockService;

        [AppUri("AppendGroup")]
        public string AppendGroup([AppParameter]string param)
        {
            return BlockService.AppendGroup(param);
        }

        [AppUri("AppendVariable")]
        public string AppendVariable([AppParameter]JToken param)
        {
            return BlockService.AppendVariable(param);
        }

        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            BlockService.DeleteVariable(param);
        }
    }
}
