/*
 * Stores input/output data records, each linked to a parent through parent_id. AddData maps JSON
 * onto an entity, gives it a new GUID key and stores it via DataDbContext. GetData and DeleteData
 * use that key, while GetDataByParentId finds a record by its parent using an escaped condition.
 * Reads return null when no row matches.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDIODataService", Type = typeof(IGSDIODataService))]
    /// <summary>
    /// GSD数据处理
    /// </summary>
    public class GSDIODataServiceImpl : IGSDIODataService
    {
        /// <summary>
        /// Populated from outside this class; every method dereferences it.
        /// </summary>
        [AppResource("Project.GSDIODataDbContext")]
        public GSDIODataDbContext DataDbContext;

        /// <summary>
        /// 添加输入/输出数据
        /// </summary>
        /// <param name="param">输入/输出数据</param>
        /// <returns>添加数据ID</returns>
        public string AddData(JToken param)
        {
            string id = null;
            // 输入/输出数据组装
            GSDIODataEntity inputData = param.ToObject<GSDIODataEntity>();
            // Overwrites any Id supplied in the JSON, so the returned GUID is the only key for
            // later GetData or DeleteData calls.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加输入/输出数据
            DataDbContext.Add(inputData);
            // 添加数据成功，返回输入数据主键
            return id;
        }

        /// <summary>
        /// 获得输入/输出数据
        /// </summary>
        /// <param name="param">输入/输出数据ID</param>
        /// <returns>输入/输出数据</returns>
        public JToken GetData(string param)
        {
            JToken json = null;
            // 获得输入/输出数据
            GSDIODataEntity data = DataDbContext.SelectByPrimaryKey(param);
            // Null is returned for an unknown key.
            if(data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }
        
        /// <summary>
        /// 获得输入/输出数据
        /// </summary>
        /// <param name="param">UUID</param>
        /// <returns>输入/输出数据</returns>
        public JToken GetDataByParentId(string param)
        {
            // For parent ID u1 the condition is parent_id = 'u1', and a null ID becomes parent_id
            // = '' since null concatenates as empty. If a parent has several records, only one is
            // returned.
            JToken json = null;
            // 获得输入/输出数据
            GSDIODataEntity data = DataDbContext.SelectOneByWhere("parent_id = '" + SqlText.Escape(param) + "'");
            if (data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除输入/输出数据
        /// </summary>
        /// <param name="param">输入/输出数据ID</param>
        public void DeleteData(string param)
        {
            // 删除输入/输出数据
            DataDbContext.DeleteByPrimaryKey(param);
        }
    }
}
