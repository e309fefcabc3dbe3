/*
 * Stores and reads device access point items, each a child of a parent record and ordered within
 * it by order_number. AddDevice maps JSON onto an entity, assigns a new GUID key and stores it
 * through DeviceDbContext. The read methods build quoted SQL condition text with SqlText.Escape
 * and convert results back to JSON, returning null when nothing matches. GetDeviceList returns all
 * children of a parent in order, GetDevice and DeleteDevice work by the GUID key, and
 * GetDeviceByGSDId narrows a parent's children by gsd_id.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDDeviceAccessPointItemService", Type = typeof(IGSDDeviceAccessPointItemService))]
    /// <summary>
    /// GSD数据处理
    /// </summary>
    public class GSDDeviceAccessPointItemServiceImpl : IGSDDeviceAccessPointItemService
    {
        /// <summary>
        /// Never assigned in this class; it must be populated from outside before any call, since
        /// every method uses it.
        /// </summary>
        [AppResource("Project.GSDDeviceAccessPointItemDbContext")]
        public GSDDeviceAccessPointItemDbContext DeviceDbContext;

        /// <summary>
        /// 添加DeviceAccessPointItem
        /// </summary>
        /// <param name="param">DeviceAccessPointItem数据</param>
        /// <returns>添加数据ID</returns>
        public string AddDevice(JToken param)
        {
            string id = null;
            // 数据组装
            GSDDeviceAccessPointItemEntity inputData = param.ToObject<GSDDeviceAccessPointItemEntity>();
            // Overwrites any Id sent in the JSON; this new key is what GetDevice and DeleteDevice
            // later take.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加DeviceAccessPointItem数据
            DeviceDbContext.Add(inputData);
            // 添加数据成功，返回DeviceAccessPointItem数据主键
            return id;
        }

        /// <summary>
        /// 获得DeviceAccessPointItem列表
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>DeviceAccessPointItem列表</returns>
        public JArray GetDeviceList(string param)
        {
            // The ORDER BY clause is appended to the condition text itself, so for parent p1 the
            // text is parent_id = 'p1' ORDER BY order_number and rows come back sorted within that
            // parent.
            JArray json = null;
            // 获得DeviceAccessPointItem数据
            var list = DeviceDbContext.SelectByWhere("parent_id = '" + SqlText.Escape(param) + "' ORDER BY order_number");
            // A parent with no items yields null rather than an empty JArray, so callers must test
            // for null before iterating.
            if (list != null && list.Count > 0) {
                json = JArray.FromObject(list);
            }
            return json;
        }

        /// <summary>
        /// 获得DeviceAccessPointItem
        /// </summary>
        /// <param name="param">DeviceAccessPointItemID</param>
        /// <returns>DeviceAccessPointItem数据</returns>
        public JToken GetDevice(string param)
        {
            JToken json = null;
            // 获得DeviceAccessPointItem数据
            GSDDeviceAccessPointItemEntity data = DeviceDbContext.SelectByPrimaryKey(param);
            // Null is returned when the key matches no row.
            if(data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 根据gsd_id获得device
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>DeviceAccessPointItem</returns>
        public JToken GetDeviceByGSDId(JToken param)
        {
            JToken json = null;
            // Value<string> returns null for a missing key; SqlText.Escape passes null through and
            // StringBuilder.Append(null) adds nothing, so a missing ParentId or GSDId ends up
            // compared with an empty string.
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            // For ParentId p1 and GSDId g'7 the built text is parent_id = 'p1' AND gsd_id =
            // 'g''7', with the quote doubled by SqlText.Escape.
            StringBuilder builder = new StringBuilder("parent_id = '");
            builder.Append(SqlText.Escape(parentId));
            builder.Append("' AND gsd_id = '");
            builder.Append(SqlText.Escape(gsdId));
            builder.Append("'");
            GSDDeviceAccessPointItemEntity data = DeviceDbContext.SelectOneByWhere(builder.ToString());
            // Only a single matching row is converted; null comes back when none matches.
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除DeviceAccessPointItem
        /// </summary>
        /// <param name="param">DeviceAccessPointItemID</param>
        public void DeleteDevice(string param)
        {
            // 删除DeviceAccessPointItem数据
            DeviceDbContext.DeleteByPrimaryKey(param);
        }
    }
}
