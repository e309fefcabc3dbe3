/*
 * Manages file records. AddFile stores a JSON-mapped entity under a fresh GUID, GetFile and
 * DeleteFile work by that key, GetFileByName finds one file by exact name, and GetFileList returns
 * every file sorted by name. Query conditions are built as SQL text, with SqlText.Escape doubling
 * single quotes in caller values. Read methods return null instead of an empty object or array
 * when nothing matches, so callers must check for null.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDFileService", Type = typeof(IGSDFileService))]
    /// <summary>
    /// GSD文件处理
    /// </summary>
    public class GSDFileServiceImpl : IGSDFileService
    {
        /// <summary>
        /// Not assigned here; it must be set externally before any method is called.
        /// </summary>
        [AppResource("Project.GSDFileDbContext")]
        public GSDFileDbContext FileDbContext;

        /// <summary>
        /// 添加文件
        /// </summary>
        /// <param name="param">文件</param>
        /// <returns>添加数据ID</returns>
        public string AddFile(JToken param)
        {
            string id = null;
            // 入参数组装
            GSDFileEntity inputData = param.ToObject<GSDFileEntity>();
            // Replaces any Id given in the JSON; the returned value is the key GetFile and
            // DeleteFile expect.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加文件数据
            FileDbContext.Add(inputData);
            // 添加数据成功，返回文件数据主键
            return id;
        }

        /// <summary>
        /// 获得文件列表
        /// </summary>
        /// <returns>文件列表</returns>
        public JArray GetFileList()
        {
            // The condition 1 = 1 matches every row, which lets an ORDER BY name clause ride in
            // the same condition text the other queries use.
            JArray json = null;
            // 获得文件数据
            var list = FileDbContext.SelectByWhere("1 = 1 ORDER BY name");
            // An empty table yields null rather than an empty array.
            if (list != null && list.Count > 0)
            {
                json = JArray.FromObject(list);
            }
            return json;
        }

        /// <summary>
        /// 获得文件
        /// </summary>
        /// <param name="param">文件ID</param>
        /// <returns>文件</returns>
        public JToken GetFile(string param)
        {
            JToken json = null;
            // 获得文件数据
            GSDFileEntity data = FileDbContext.SelectByPrimaryKey(param);
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }

         /// <summary>
        /// 获得文件
        /// </summary>
        /// <param name="param">文件名</param>
        /// <returns>文件</returns>
        public JToken GetFileByName(string param)
        {
            // A name such as it's.gsd becomes name = 'it''s.gsd'; if several files share a name,
            // only the single row SelectOneByWhere yields is returned.
            JToken json = null;
            // 获得文件数据
            GSDFileEntity data = FileDbContext.SelectOneByWhere("name = '" + SqlText.Escape(param) + "'");
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="param">文件ID</param>
        public void DeleteFile(string param)
        {
            // 删除文件数据
            FileDbContext.DeleteByPrimaryKey(param);
        }
    }
}
