/*
 * Finds the data-length preset that belongs to a parent id in two hops: first the reference stored
 * under that parent, then the preset the reference points to.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetDataLengthPresetBService", Type = typeof(IPresentationProfiNetDataLengthPresetBService))]
    public class PresentationProfiNetDataLengthPresetBServiceImpl : IPresentationProfiNetDataLengthPresetBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource("TransportProfiNetDataLengthReferenceService")]
        public ITransportProfiNetDataLengthReferenceService ReferenceService;
        [AppResource("PresentationProfiNetDataLengthPresetAService")]
        public IPresentationProfiNetDataLengthPresetAService PresetService;


        /// <summary>
        /// Returns null when no reference exists for the parent id or when the preset lookup
        /// returns null. For example, parentId P with a reference whose DataId is D yields
        /// GetPreset(D).
        /// </summary>
        public JToken GetPresetByReference(String param)
        {
            log.Debug("获取PROFINET数据长度预设...");


            JToken presetJToken = null;
            JToken referenceJToken = ReferenceService.GetReferenceByParentId(param);
            if (referenceJToken != null)
            {
                String dataId = referenceJToken.Value<String>("DataId");
                presetJToken = PresetService.GetPreset(dataId);
            }


            log.Debug("获取完成");
            return presetJToken;
        }
    }
}
