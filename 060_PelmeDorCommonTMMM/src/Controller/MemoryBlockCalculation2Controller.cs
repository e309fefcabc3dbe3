/*
 * Routes the Merge, CutOut, Exchange, Up and Down block actions to
 * IDataLinkMemoryBlockCalculation2Service without checking or converting their parameters.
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
    [AppController("/Memory/Block/Calculation2")]
    public class MemoryBlockCalculation2Controller
    {
        [AppResource("DataLinkMemoryBlockCalculation2Service")]
        public IDataLinkMemoryBlockCalculation2Service BlockService;

        [AppUri("Merge")]
        public void Merge([AppParameter]JToken param)
        {
            BlockService.Merge(param);
        }

        /// <summary>
        /// Only CutOut returns a value, and it passes back the service's string as is; the other
        /// actions return nothing to the caller.
        /// </summary>
        [AppUri("CutOut")]
        public string CutOut([AppParameter]JToken param)
        {
            return BlockService.CutOut(param);
        }

        [AppUri("Exchange")]
        public void Exchange([AppParameter]JToken param)
        {
            BlockService.Exchange(param);
        }

        /// <summary>
        /// Up and Down declare a plain string parameter rather than a JToken, matching the service
        /// signatures.
        /// </summary>
        [AppUri("Up")]
        public void Up([AppParameter]string param)
        {
            BlockService.Up(param);
        }

        [AppUri("Down")]
        public void Down([AppParameter]string param)
        {
            BlockService.Down(param);
        }
    }
}
