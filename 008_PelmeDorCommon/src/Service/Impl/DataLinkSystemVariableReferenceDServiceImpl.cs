/*
 * Puts reference creation and reference-list deletion behind one service, forwarding each call
 * unchanged to ReferenceAService or ReferenceBService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableReferenceDService", Type = typeof(IDataLinkSystemVariableReferenceDService))]
    public class DataLinkSystemVariableReferenceDServiceImpl : IDataLinkSystemVariableReferenceDService
    {
        [AppResource("DataLinkSystemVariableReferenceAService")]
        public IDataLinkSystemVariableReferenceAService ReferenceAService;

        [AppResource("DataLinkSystemVariableReferenceBService")]
        public IDataLinkSystemVariableReferenceBService ReferenceBService;

        /// <summary>
        /// A null id from the A service passes straight through to the caller.
        /// </summary>
        public string AddReference(string parentId, string dataId)
        {
            return ReferenceAService.AddReference(parentId, dataId);
        }

        public void DeleteReferenceList(string param)
        {
            ReferenceBService.DeleteReferenceList(param);
        }
    }
}
