/*
 * Answers whether a GSD file is installed by passing the argument straight to the injected
 * TransportGSDFileAService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDFileABusinessService", Type = typeof(ITransportGSDFileABusinessService))]
    public class TransportGSDFileABusinessServiceImpl : ITransportGSDFileABusinessService
    {
        [AppResource("TransportGSDFileAService")]
        public ITransportGSDFileAService FileService;


        /// <summary>
        /// Adds no checks or logging; both the result and any exception come straight from
        /// FileService.
        /// </summary>
        public bool IsInstalled(string param)
        {
            return FileService.IsInstalled(param);
        }
    }
}
