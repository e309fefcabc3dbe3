/*
 * Allocates a channel controller's memory groups for both storage areas. AllocGroupList makes two
 * deep copies of the controller JSON and sets StorageArea to "I" on the first and "Q" on the
 * second. It passes each copy to the injected memory helper's AllocGroup, the "I" copy first.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道控制器的内存辅助服务
    /// </summary>
    [AppService(Name = "DataLinkLOCEMemoryHelper", Type = typeof(IDataLinkLOCEMemoryHelper))]
    public class DataLinkLOCEMemoryHelperImpl : IDataLinkLOCEMemoryHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 引用资源

        /// <summary>
        /// 通道控制器的内存辅助服务
        /// </summary>
        [AppResource("DataLinkLOCDMemoryHelper")]
        public IDataLinkLOCDMemoryHelper MemoryHelper;

        #endregion

        #region 分配地址

        /// <summary>
        /// 分配通道控制器的内存分组集合
        /// </summary>
        /// <param name="param">通道控制器</param>
        public void AllocGroupList(JToken param)
        {
            log.Debug("分配通道控制器的内存分组列表...");

            //分配存储区输入的内存分组
            JToken allocInputParam = param.DeepClone();
            // Separate deep copies keep the two calls from sharing one object. Setting "Q" for the
            // second call cannot change what the first call received, and the caller's object
            // stays untouched.
            allocInputParam["StorageArea"] = "I";
            MemoryHelper.AllocGroup(allocInputParam);

            //分配存储区输出的内存分组
            JToken allocOutputParam = param.DeepClone();
            allocOutputParam["StorageArea"] = "Q";
            MemoryHelper.AllocGroup(allocOutputParam);

            log.Debug("分配完成");
        }

        #endregion
    }
}
