/*
 * Exposes enabling and disabling an MBS entry as an app service, passing the id string to the
 * matching TransportMBSService method.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using NLog;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMBSBusinessService", Type = typeof(ITransportMBSBusinessService))]
    public class TransportMBSBusinessServiceImpl : ITransportMBSBusinessService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Not assigned in this class; each method dereferences it, so it must be set before
        /// EnableMBS or DisableMBS is called.
        /// </summary>
        [AppResource("TransportMBSService")]
        public ITransportMBSService MBSService;

        public void EnableMBS(string param)
        {
            MBSService.EnableMBS(param);
        }

        public void DisableMBS(string param)
        {
            MBSService.DisableMBS(param);
        }
    }
}
