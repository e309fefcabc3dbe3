/*
 * Stores output records, each linked to a parent through parent_id. AddOutput turns JSON into an
 * entity, assigns a fresh GUID key and saves it through OutputDbContext. GetOutput and
 * DeleteOutput work by that key, and GetOutputByParentId fetches a record by parent with a
 * condition escaped by SqlText.Escape. Reads return null when no row matches, so callers must
 * check for null.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDOutputService", Type = typeof(IGSDOutputService))]
    /// <summary>
    /// GSD输出数据处理
    /// </summary>
    public class GSDOutputServiceImpl : IGSDOutputService
    {
        /// <summary>
        /// Not assigned in this class; it must be set externally before any call.
        /// </summary>
        [AppResource("Project.GSDOutputDbContext")]
        public GSDOutputDbContext OutputDbContext;

        /// <summary>
        /// 添加输出数据
        /// </summary>
        /// <param name="param">输出数据</param>
        /// <returns>添加数据ID</returns>
        public string AddOutput(JToken param)
        {
            string id = null;
            // 输出数据组装
            GSDOutputEntity outputData = param.ToObject<GSDOutputEntity>();
            // Overwrites any Id supplied in the JSON, so the returned GUID is the key later calls
            // must use.
            id = Guid.NewGuid().ToString();
            outputData.Id = id;
            // 添加输出数据
            OutputDbContext.Add(outputData);
            // 添加数据成功，返回输出数据主键
            return id;
        }

        /// <summary>
        /// 获得输出
        /// </summary>
        /// <param name="param">输出ID</param>
        /// <returns>输出数据</returns>
        public JToken GetOutput(string param)
        {
            JToken json = null;
            // 获得输出数据
            GSDOutputEntity data = OutputDbContext.SelectByPrimaryKey(param);
            // Null comes back for an unknown key.
            if(data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 获得输出
        /// </summary>
        /// <param name="param">uuid</param>
        /// <returns>输出数据</returns>
        public JToken GetOutputByParentId(string param)
        {
            // A parent ID such as u'1 becomes parent_id = 'u''1'. If the parent has several
            // outputs, only the single row SelectOneByWhere yields is converted, and a null ID is
            // matched against ''.
            JToken json = null;
            // 获得输出数据
            GSDOutputEntity data = OutputDbContext.SelectOneByWhere("parent_id = '" + SqlText.Escape(param) + "'");
            if (data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除Output
        /// </summary>
        /// <param name="param">输出ID</param>
        public void DeleteOutput(string param)
        {
            // 删除输出数据
            OutputDbContext.DeleteByPrimaryKey(param);
        }
    }
}
