/*
 * Stores and reads the project record. AddProject maps JSON onto an entity, assigns a new GUID key
 * and saves it through ProjectDbContext. GetProject queries with an always-true condition and
 * converts whichever single row comes back into JSON, or returns null when the table is empty.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDProjectService", Type = typeof(IGSDProjectService))]
    /// <summary>
    /// GSD工程处理
    /// </summary>
    public class GSDProjectServiceImpl : IGSDProjectService
    {
        /// <summary>
        /// Set from outside this class before use.
        /// </summary>
        [AppResource("Project.GSDProjectDbContext")]
        public GSDProjectDbContext ProjectDbContext;

        /// <summary>
        /// 添加GSD工程信息
        /// </summary>
        /// <param name="param">GSD工程信息</param>
        /// <returns>添加数据ID</returns>
        public string AddProject(JToken param)
        {
            string id = null;
            // GSD工程信息组装
            GSDProjectEntity inputData = param.ToObject<GSDProjectEntity>();
            // Any Id in the JSON is replaced; nothing here reads the project back by this key.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加GSD工程信息
            ProjectDbContext.Add(inputData);
            // 添加数据成功，返回GSD工程信息主键
            return id;
        }

        /// <summary>
        /// 获得工程信息
        /// </summary>
        /// <returns>GSD工程信息</returns>
        public JToken GetProject()
        {
            JToken json = null;
            // 获得GSD工程
            GSDProjectEntity data = ProjectDbContext.SelectOneByWhere("1 = 1");
            // An empty table makes GetProject return null.
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }
    }
}
