/*
 * Holds multilingual text records grouped under a parent and ordered by order_number. AddLanguage
 * maps JSON to an entity, stamps a new GUID key and saves it through LanguageDbContext.
 * GetLanguageList returns all of a parent's entries in order, GetLanguageByCategory picks one
 * entry of a parent by category, and DeleteLanguage removes by the GUID key. Condition text is
 * built with SqlText.Escape, and reads return null when nothing matches.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDLanguageService", Type = typeof(IGSDLanguageService))]
    /// <summary>
    /// GSD多语言信息处理
    /// </summary>
    public class GSDLanguageServiceImpl : IGSDLanguageService
    {
        /// <summary>
        /// Set from outside this class; every method dereferences it.
        /// </summary>
        [AppResource("Project.GSDLanguageDbContext")]
        public GSDLanguageDbContext LanguageDbContext;

        /// <summary>
        /// 添加多语言信息
        /// </summary>
        /// <param name="param">多语言信息</param>
        /// <returns>添加数据ID</returns>
        public string AddLanguage(JToken param)
        {
            string id = null;
            // 入参数组装
            GSDLanguageEntity inputData = param.ToObject<GSDLanguageEntity>();
            // Replaces any Id in the JSON; the returned GUID is what DeleteLanguage takes.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加多语言信息数据
            LanguageDbContext.Add(inputData);
            // 添加数据成功，返回多语言信息数据主键
            return id;
        }

        /// <summary>
        /// 获得多语言信息列表
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>多语言信息列表</returns>
        public JArray GetLanguageList(string param)
        {
            // The ORDER BY clause is appended inside the condition text, so parent p1 gives
            // parent_id = 'p1' ORDER BY order_number.
            JArray json = null;
            // 获得多语言信息数据
            var list = LanguageDbContext.SelectByWhere("parent_id = '" + SqlText.Escape(param) + "' ORDER BY order_number");
            // No entries yields null rather than an empty array.
            if (list != null && list.Count > 0)
            {
                json = JArray.FromObject(list);
            }
            return json;
        }

        /// <summary>
        /// 获得多语言信息
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>多语言信息</returns>
        public JToken GetLanguageByCategory(JToken param)
        {
            JToken json = null;
            // Missing keys give null, which escapes to null and concatenates as empty, so the
            // query then compares with ''.
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");
            // 获得多语言信息数据
            GSDLanguageEntity data = LanguageDbContext.SelectOneByWhere("parent_id = '" + SqlText.Escape(parentId) + "' AND category = '" + SqlText.Escape(category) + "'");
            // Only a single matching row is returned; no match leaves json null.
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除多语言信息
        /// </summary>
        /// <param name="param">多语言信息ID</param>
        public void DeleteLanguage(string param)
        {
            // 删除多语言信息数据
            LanguageDbContext.DeleteByPrimaryKey(param);
        }
    }
}
