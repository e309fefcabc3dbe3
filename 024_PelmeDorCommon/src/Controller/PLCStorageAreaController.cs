/*
 * Exposes storage area add, update, delete and query operations under "/PLC". Each call forwards
 * its parameter to the injected PLCStorageAreaService and returns the result as is. Single-item
 * methods take a storage area Id, the list methods take a device Id, and GetStorageAreaByName
 * takes a JSON token instead.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// PLC存储区信息注册表控制器
    /// </summary>
    [AppController("/PLC")]
    public class PLCStorageAreaController
    {
        /// <summary>
        /// PLC存储区信息服务
        /// </summary>
        [AppResource("PLCStorageAreaService")]
        public IPLCStorageAreaService AreaService;
        /// <summary>
        /// 添加PLC存储区信息
        /// </summary>
        /// <param name="param">PLC存储区信息</param>
        /// <returns>PLC存储区信息Id</returns>
        [AppUri("AddStorageArea")]
        public string AddStorageArea([AppParameter]JToken param)
        {
            // Returns the Id that the service assigns to the new storage area.
            return AreaService.AddStorageArea(param);
        }
        /// <summary>
        /// 更新PLC存储区信息
        /// </summary>
        /// <param name="param">PLC存储区信息</param>
        [AppUri("UpdateStorageArea")]
        public void UpdateStorageArea([AppParameter]JToken param)
        {
            // Nothing is returned, so a caller learns of a failure only through an exception from
            // the service.
            AreaService.UpdateStorageArea(param);
        }
        /// <summary>
        /// 删除PLC存储区信息
        /// </summary>
        /// <param name="param">PLC存储区信息Id</param>
        [AppUri("DeleteStorageArea")]
        public void DeleteStorageArea([AppParameter]string param)
        {
            // Takes a single storage area Id; removing every area of a device goes through
            // DeleteStorageAreaList.
            AreaService.DeleteStorageArea(param);
        }
        /// <summary>
        /// 删除PLC存储区信息列表
        /// </summary>
        /// <param name="param">设备Id</param>
        [AppUri("DeleteStorageAreaList")]
        public void DeleteStorageAreaList([AppParameter]string param)
        {
            // Unlike DeleteStorageArea, the string here is a device Id, not a storage area Id.
            AreaService.DeleteStorageAreaList(param);
        }
        /// <summary>
        /// 获取PLC存储区信息
        /// </summary>
        /// <param name="param">PLC存储区信息Id</param>
        /// <returns>PLC存储区信息</returns>
        [AppUri("GetStorageArea")]
        public JToken GetStorageArea([AppParameter]string param)
        {
            // Keyed by storage area Id; the result is passed back unchanged, including null.
            return AreaService.GetStorageArea(param);
        }
        /// <summary>
        /// 获取PLC存储区信息列表
        /// </summary>
        /// <param name="param">设备Id</param>
        /// <returns>PLC存储区信息列表</returns>
        [AppUri("GetStorageAreaList")]
        public JArray GetStorageAreaList([AppParameter]string param)
        {
            // Also keyed by device Id, matching DeleteStorageAreaList.
            return AreaService.GetStorageAreaList(param);
        }
        /// <summary>
        /// 获取PLC存储区信息Json
        /// </summary>
        /// <param name="param">PLC存储区信息</param>
        /// <returns>PLC存储区信息Json</returns>
        [AppUri("GetStorageAreaByName")]
        public JToken GetStorageAreaByName([AppParameter]JToken param)
        {
            // Looks up by a JSON description rather than an Id string; the rule for matching
            // belongs to the service.
            return AreaService.GetStorageAreaByName(param);
        }
    }
}
