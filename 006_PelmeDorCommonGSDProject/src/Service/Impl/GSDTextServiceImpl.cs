/*
 * Stores text records under a parent, each identified within it by gsd_id. AddText maps JSON onto
 * an entity, assigns a new GUID key and saves it through TextDbContext. GetTextByGSDId picks one
 * text of a parent by gsd_id, and DeleteTextList removes every text of a parent. Conditions are
 * SQL text escaped by SqlText.Escape.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDTextService", Type = typeof(IGSDTextService))]
    /// <summary>
    /// GSD文本处理
    /// </summary>
    public class GSDTextServiceImpl : IGSDTextService
    {
        /// <summary>
        /// Assigned outside this class; every method dereferences it.
        /// </summary>
        [AppResource("Project.GSDTextDbContext")]
        public GSDTextDbContext TextDbContext;

        /// <summary>
        /// 添加文本信息
        /// </summary>
        /// <param name="param">文本信息</param>
        /// <returns>添加数据ID</returns>
        public string AddText(JToken param)
        {
            string id = null;
            // 文本信息组装
            GSDTextEntity inputData = param.ToObject<GSDTextEntity>();
            // Replaces any Id in the JSON; neither the lookup nor the delete here uses this key.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加文本信息
            TextDbContext.Add(inputData);
            // 添加数据成功，返回文本信息主键
            return id;
        }

        /// <summary>
        /// 根据主ID，GSD_ID获得文本信息
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本信息</returns>
        public JToken GetTextByGSDId(JToken param)
        {
            // Missing keys return null, which escapes to null and concatenates as empty, so the
            // query compares with ''.
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            // For ParentId p1 and GSDId g'1 the condition becomes parent_id = 'p1' AND gsd_id =
            // 'g''1'.
            JToken json = null;
            // 获得文本数据
            GSDTextEntity data = TextDbContext.SelectOneByWhere("parent_id = '" + SqlText.Escape(parentId) + "' AND gsd_id = '" + SqlText.Escape(gsdId) + "'");
            // Only one matching row is converted; no match returns null.
            if (data != null) {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除文本信息
        /// </summary>
        /// <param name="param">父ID</param>
        public void DeleteTextList(string param)
        {
            // 删除文本信息
            TextDbContext.DeleteByWhere("parent_id = '" + SqlText.Escape(param) + "'");
        }
    }
}
