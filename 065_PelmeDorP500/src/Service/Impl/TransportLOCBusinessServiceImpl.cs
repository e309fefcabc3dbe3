/*
 * Deletes a LOC by forwarding the given string, unchanged, to the injected TransportLOCService,
 * with no checks or logging of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using System;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "TransportLOCBusinessService", Type = typeof(ITransportLOCBusinessService))]
    public class TransportLOCBusinessServiceImpl : ITransportLOCBusinessService {
        [AppResource("TransportLOCService")]
        public ITransportLOCService LOCService;

        public void DeleteLOC(string param) {
            LOCService.DeleteLOC(param);
        }
    }
}
