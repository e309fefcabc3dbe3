/*
 * Stores module information records keyed by a new GUID but addressed through their parent.
 * AddInfo maps JSON onto an entity, assigns the GUID and saves it via InfoDbContext.
 * GetInfoByParentId reads one record for a parent, and DeleteInfoByParentId removes every record
 * for that parent. Neither of those takes the GUID that AddInfo returns.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDModuleInfoService", Type = typeof(IGSDModuleInfoService))]
    /// <summary>
    /// GSD模块信息处理
    /// </summary>
    public class GSDModuleInfoServiceImpl : IGSDModuleInfoService
    {
        /// <summary>
        /// Populated externally; every method uses it.
        /// </summary>
        [AppResource("Project.GSDModuleInfoDbContext")]
        public GSDModuleInfoDbContext InfoDbContext;

        /// <summary>
        /// 添加模块信息
        /// </summary>
        /// <param name="param">模块信息</param>
        /// <returns>添加数据ID</returns>
        public string AddInfo(JToken param)
        {
            string id = null;
            // 模块信息组装
            GSDModuleInfoEntity inputData = param.ToObject<GSDModuleInfoEntity>();
            // Any Id in the JSON is overwritten with this GUID.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加模块信息
            InfoDbContext.Add(inputData);
            // 添加数据成功，返回模块信息主键
            return id;
        }

        /// <summary>
        /// 通过ParentID获得模块信息
        /// </summary>
        /// <param name="param">ParentID</param>
        /// <returns>模块信息</returns>
        public JToken GetInfoByParentId(string param)
        {
            // For parent ID p1 the condition is parent_id = 'p1'; several matches still return one
            // row, and no match returns null.
            JToken json = null;
            // 获得模块数据
            GSDModuleInfoEntity data = InfoDbContext.SelectOneByWhere("parent_id = '" + SqlText.Escape(param) + "'");
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除模块信息
        /// </summary>
        /// <param name="param">ParentID</param>
        public void DeleteInfoByParentId(string param)
        {
            // 删除模块信息
            InfoDbContext.DeleteByWhere("parent_id = '" + SqlText.Escape(param) + "'");
        }
    }
}
