/*
 * Stores input records, each tied to a parent through parent_id. AddInput converts JSON to an
 * entity, assigns a new GUID key and saves it through InputDbContext. GetInput and DeleteInput
 * address a record by that key, and GetInputByParentId locates a record by parent using a
 * condition escaped by SqlText.Escape. Lookups yield null instead of an empty object when nothing
 * matches.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDInputService", Type = typeof(IGSDInputService))]
    /// <summary>
    /// GSD数据处理
    /// </summary>
    public class GSDInputServiceImpl : IGSDInputService
    {
        /// <summary>
        /// Assigned outside this class; every method needs it set first.
        /// </summary>
        [AppResource("Project.GSDInputDbContext")]
        public GSDInputDbContext InputDbContext;

        /// <summary>
        /// 添加输入数据
        /// </summary>
        /// <param name="param">输入数据</param>
        /// <returns>添加数据ID</returns>
        public string AddInput(JToken param)
        {
            string id = null;
            // 输入数据组装
            GSDInputEntity inputData = param.ToObject<GSDInputEntity>();
            // Any Id in the incoming JSON is discarded in favour of this GUID, which is the key
            // GetInput and DeleteInput later take.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加输入数据
            InputDbContext.Add(inputData);
            // 添加数据成功，返回输入数据主键
            return id;
        }

        /// <summary>
        /// 获得输入
        /// </summary>
        /// <param name="param">输入ID</param>
        /// <returns>输入数据</returns>
        public JToken GetInput(string param)
        {
            JToken json = null;
            // 获得输入数据
            GSDInputEntity data = InputDbContext.SelectByPrimaryKey(param);
            // An unknown key leaves json null.
            if(data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 获得输入
        /// </summary>
        /// <param name="param">uuid</param>
        /// <returns>输入数据</returns>
        public JToken GetInputByParentId(string param)
        {
            // A parent ID such as u'1 becomes parent_id = 'u''1'; if several rows share the
            // parent, only the single row SelectOneByWhere yields comes back, and no match returns
            // null.
            JToken json = null;
            // 获得输入数据
            GSDInputEntity data = InputDbContext.SelectOneByWhere("parent_id = '" + SqlText.Escape(param) + "'");
            if (data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除Input
        /// </summary>
        /// <param name="param">输入ID</param>
        public void DeleteInput(string param)
        {
            // 删除输入数据
            InputDbContext.DeleteByPrimaryKey(param);
        }
    }
}
