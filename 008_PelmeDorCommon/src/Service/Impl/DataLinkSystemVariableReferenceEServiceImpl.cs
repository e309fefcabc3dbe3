/*
 * Pairs reference creation with deleting one reference by parent and data id, handing each call
 * unchanged to ReferenceAService or ReferenceCService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableReferenceEService", Type = typeof(IDataLinkSystemVariableReferenceEService))]
    public class DataLinkSystemVariableReferenceEServiceImpl : IDataLinkSystemVariableReferenceEService
    {
        [AppResource("DataLinkSystemVariableReferenceAService")]
        public IDataLinkSystemVariableReferenceAService ReferenceAService;

        [AppResource("DataLinkSystemVariableReferenceCService")]
        public IDataLinkSystemVariableReferenceCService ReferenceCService;

        public string AddReference(string parentId, string dataId)
        {
            return ReferenceAService.AddReference(parentId, dataId);
        }

        /// <summary>
        /// Unlike the D service, which clears a whole list, this removes only the reference named
        /// by the pair of ids.
        /// </summary>
        public void DeleteReferenceByDataId(string parentId, string dataId)
        {
            ReferenceCService.DeleteReferenceByDataId(parentId, dataId);
        }
    }
}
