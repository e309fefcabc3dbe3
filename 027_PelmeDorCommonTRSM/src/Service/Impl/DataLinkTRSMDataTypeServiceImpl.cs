/*
 * Lists the data types of the active MULTIPROG project as JSON. Each entry carries the type's
 * name, the configured PLC and processor types, and its size and size prefix for that pair. Both
 * types come from the TRSMConfiguration resource; if either is missing, the method returns null
 * without touching the project. Each COM object it fetches is released through Free once its
 * values are copied.
 */
using SYRITIALib;
using Newtonsoft.Json;
using NLog;
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;



namespace PelmeDor.Common.TRSM.Service.Impl
{
    [AppUI(Name = "DataLinkTRSMDataTypeService", Type = typeof(IDataLinkTRSMDataTypeService))]
    public partial class DataLinkTRSMDataTypeServiceImpl : IDataLinkTRSMDataTypeService, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TRSMConfiguration")]
        public ITRSMConfiguration Config;

        [AppResource("TRSM.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        public JArray GetDataTypeList() 
        {
            log.Debug("获取数据类型列表...");
            JArray jarray_datatype = null;
            String platform = Config.PlcType;
            if (String.IsNullOrEmpty(platform))
            {
                log.Debug("获取完成");
                return jarray_datatype;
            }
            String processor = Config.ProcessorType;
            if (String.IsNullOrEmpty(processor))
            {
                log.Debug("获取完成");
                return jarray_datatype;
            }
            jarray_datatype = new JArray();
            Project project = MULTIPROG.Application.ActiveProject;
            if (project != null)
            {
                DataTypes dataTypes = project.DataTypes;
                if (dataTypes != null)
                {
                    Int32 dataTypeCount = dataTypes.Count;
                    if (dataTypeCount > 0)
                    {
                        for (Int32 dataTypeIndex = 0; dataTypeIndex < dataTypeCount; dataTypeIndex++)
                        {
                            // The SYRITIALib collection is 1-based, so index 0 maps to Item(1) and the
                            // last item to Item(Count).
                            DataType dataType = dataTypes.Item(dataTypeIndex + 1);
                            JToken jtoken_datatype = new JObject();
                            jtoken_datatype["Name"] = dataType.Name;
                            jtoken_datatype["PLCType"] = platform;
                            jtoken_datatype["ProcessorType"] = processor;
                            // Size and prefix are requested for the configured platform and
                            // processor pair, which is why both had to be present above.
                            jtoken_datatype["Size"] = dataType.GetSizeOnPlc(platform, processor);
                            jtoken_datatype["SizePrefix"] = dataType.GetSizePrefix(platform, processor);
                            jarray_datatype.Add(jtoken_datatype);
                            // Each item is released as soon as its values are in the JSON; the
                            // collection and the project are released after the loop, innermost
                            // first.
                            Free(dataType);
                        }
                    }
                    Free(dataTypes);
                }
                Free(project);
            }
            log.Debug("获取完成");

            // An empty array, whether from no project, no data types or a zero count, becomes
            // null, so callers only ever see null or a non-empty list.
            if (jarray_datatype != null && jarray_datatype.Count > 0)
            {
                return jarray_datatype;
            }
            else {
                return null;
            }
        }

        public void Dispose()
        {
            MULTIPROG = null;
            Config = null; 
        }

        /// <summary>
        /// Releases the wrapper only when the argument is a COM object and leaves any other object
        /// alone.
        /// </summary>
        private void Free(Object param)
        {
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) System.Runtime.InteropServices.Marshal.ReleaseComObject(param);
        }
    }
}
