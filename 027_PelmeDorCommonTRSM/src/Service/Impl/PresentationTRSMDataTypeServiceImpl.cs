/*
 * Holds an in-memory copy of the data type list and answers lookups from it. Initialization fills
 * a name-keyed dictionary once from the transport data type service, then disposes that service
 * and drops it, so later reads never reach the project. Both reads hand out deep clones, so
 * callers cannot alter the cached entries.
 */
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TorvoLin;
using static TorvoLin.TAppManager;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    [AppConfig(Name = "PresentationTRSMDataTypeService", Type = typeof(IPresentationTRSMDataTypeService))]
    public class PresentationTRSMDataTypeServiceImpl : IPresentationTRSMDataTypeService, IAppInitializable, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportTRSMDataTypeService")]
        public ITransportTRSMDataTypeService DataTypeService;

        /// <summary>
        /// Null until Initialization runs and again after Dispose. Both read methods treat a null
        /// or empty buffer as no data and return null.
        /// </summary>
        private Dictionary<String, JToken> Buffer;

        public JArray GetDataTypeList()
        {
            log.Debug("获取数据类型列表...");
            JArray jarray_datatype = null;
            if (Buffer == null)
            {
                log.Debug("获取完成");
                return jarray_datatype;
            }
            if (Buffer.Count < 1)
            {
                log.Debug("获取完成");
                return jarray_datatype;
            }
            jarray_datatype = new JArray();
            foreach (String dataType in Buffer.Keys)
            {
                JToken token = Buffer[dataType];
                JToken temp_token = token.DeepClone();
                jarray_datatype.Add(temp_token);
            }
            log.Debug("获取完成");

            if (jarray_datatype != null && jarray_datatype.Count > 0)
            {
                return jarray_datatype;
            }
            else
            {
                return null;
            }
        }

        public JToken GetDataTypeByName(String param)
        {
            log.Debug("获取数据类型...");
            JToken jtoken_datatype = null;
            if (String.IsNullOrEmpty(param))
            {
                log.Error("无法获取数据类型的名称");
                log.Debug("获取完成");
                return jtoken_datatype;
            }
            if (Buffer == null)
            {
                log.Debug("获取完成");
                return jtoken_datatype;
            }
            if (Buffer.Count < 1)
            {
                log.Debug("获取完成");
                return jtoken_datatype;
            }
            // Lookup is by exact, case-sensitive key. A name that is not present yields null
            // without an error log.
            if (Buffer.ContainsKey(param))
            {
                JToken token = Buffer[param];
                jtoken_datatype = token.DeepClone();
            }
            log.Debug("获取完成");
            return jtoken_datatype;
        }

        /// <summary>
        /// Always starts from a fresh empty dictionary. The service is dropped after this one load,
        /// so a second call leaves the buffer empty unless DataTypeService has been assigned again.
        /// </summary>
        public void Initialization()
        {
            log.Debug("初始化数据类型列表...");
            Buffer = new Dictionary<String, JToken>();
            if (DataTypeService != null)
            {
                JArray jarray_datatype = DataTypeService.GetDataTypeList();
                if (jarray_datatype != null && jarray_datatype.Count > 0)
                {
                    foreach (JToken token in jarray_datatype)
                    {
                        // Entries are keyed by their Name. Dictionary.Add throws on a duplicate or
                        // null name, and nothing here catches that.
                        String name = token.Value<String>("Name");
                        JToken temp_token = token.DeepClone();
                        Buffer.Add(name, temp_token);
                    }
                }
                DataTypeService.Dispose();
                DataTypeService = null;
            }
            log.Debug("初始化完成");
        }

        /// <summary>
        /// Handles both states: after Initialization the service is already gone, and only the
        /// buffer is cleared.
        /// </summary>
        public void Dispose()
        {
            if (DataTypeService != null)
            {
                DataTypeService.Dispose();
                DataTypeService = null;
            }
            if (Buffer != null)
            {
                if (Buffer.Count > 0)
                {
                    Buffer.Clear();
                }
                Buffer = null;
            }
        }
    }
}
