/*
 * Keeps relation records between applications in the database behind RelationsDbContext, each tied
 * to a parent through parent_id. AddRelations maps incoming JSON onto an entity, stamps a new GUID
 * on it as its key and stores it. GetRelationsByParentId looks one record up by parent and turns
 * it back into JSON. DeleteRelations removes a record by that GUID key, so the value AddRelations
 * returns is the one DeleteRelations expects.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDApplicationRelationsService", Type = typeof(IGSDApplicationRelationsService))]
    /// <summary>
    /// GSD应用间关系处理
    /// </summary>
    public class GSDApplicationRelationsServiceImpl : IGSDApplicationRelationsService
    {
        /// <summary>
        /// Nothing in this class assigns this field, so it must be set from outside before any
        /// method runs; every method dereferences it.
        /// </summary>
        [AppResource("Project.GSDApplicationRelationsDbContext")]
        public GSDApplicationRelationsDbContext RelationsDbContext;

        /// <summary>
        /// 添加应用间关系信息
        /// </summary>
        /// <param name="param">应用间关系信息</param>
        /// <returns>添加数据ID</returns>
        public string AddRelations(JToken param)
        {
            string id = null;
            // GSD应用间关系信息组装
            GSDApplicationRelationsEntity inputData = param.ToObject<GSDApplicationRelationsEntity>();
            // Any Id already present in the JSON is overwritten here, so callers cannot choose the
            // key; the value is a 36-character hyphenated GUID string.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加GSD应用间关系信息
            RelationsDbContext.Add(inputData);
            // 添加数据成功，返回应用间关系信息主键
            return id;
        }

        /// <summary>
        /// 根据父ID获得GSD应用间关系信息
        /// </summary>
        /// <param name="param">父ID</param>
        /// <returns>GSD应用间关系信息</returns>
        public JToken GetRelationsByParentId(string param)
        {
            // The condition is built as text. A parent ID of a'b becomes parent_id = 'a''b' after
            // SqlText.Escape doubles the quote, and a null ID becomes parent_id = '' because
            // concatenating null adds nothing.
            JToken json = null;
            // 获得GSD应用间关系信息
            GSDApplicationRelationsEntity data = RelationsDbContext.SelectOneByWhere("parent_id = '" + SqlText.Escape(param) + "'");
            // When no row matches, json stays null and the caller gets null rather than an empty
            // object; if several rows share the parent, only the one SelectOneByWhere yields is
            // returned.
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除GSD应用间关系信息
        /// </summary>
        /// <param name="param">GSD应用间关系信息ID</param>
        public void DeleteRelations(string param)
        {
            // 删除GSD应用间关系信息
            RelationsDbContext.DeleteByPrimaryKey(param);
        }
    }
}
