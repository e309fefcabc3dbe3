/*
 * Tracks which data records reference which files, so that a file's use count can be read.
 * AddReference stores one link under a new GUID key. DeleteReferenceList removes every link for a
 * file_id and DeleteReferenceByDataId removes every link for a data_id, both through escaped
 * condition text. GetReferenceCount counts the links that remain for a file_id, so a count of zero
 * means no link rows are left for that file.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDFileReferenceService", Type = typeof(IGSDFileReferenceService))]
    /// <summary>
    /// GSD文件关联处理
    /// </summary>
    public class GSDFileReferenceServiceImpl : IGSDFileReferenceService
    {
        /// <summary>
        /// Set from outside this class; every method dereferences it.
        /// </summary>
        [AppResource("Project.GSDFileReferenceDbContext")]
        public GSDFileReferenceDbContext ReferenceDbContext;

        /// <summary>
        /// 添加文件关联
        /// </summary>
        /// <param name="param">文件关联</param>
        /// <returns>添加数据ID</returns>
        public string AddReference(JToken param)
        {
            string id = null;
            // 入参数组装
            GSDFileReferenceEntity inputData = param.ToObject<GSDFileReferenceEntity>();
            // Any Id in the incoming JSON is replaced by this new GUID, which no other method here
            // takes back, since the deletes and the count work by file_id or data_id.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加文件关联数据
            ReferenceDbContext.Add(inputData);
            // 添加数据成功，返回文件关联数据主键
            return id;
        }

        /// <summary>
        /// 删除文件关联
        /// </summary>
        /// <param name="param">文件ID</param>
        public void DeleteReferenceList(string param)
        {
            // 删除文件关联
            ReferenceDbContext.DeleteByWhere("file_id = '" + SqlText.Escape(param) + "'");
        }

        /// <summary>
        /// 删除文件关联
        /// </summary>
        /// <param name="param">数据ID</param>
        public void DeleteReferenceByDataId(string param)
        {
            // 删除文件关联
            ReferenceDbContext.DeleteByWhere("data_id = '" + SqlText.Escape(param) + "'");
        }

        /// <summary>
        /// 获得文件被引用的个数
        /// </summary>
        /// <param name="param">文件ID</param>
        /// <returns>文件被引用的个数</returns>
        public int GetReferenceCount(string param)
        {
            // A file with no links gives 0. For file ID f1 the condition is file_id = 'f1', and a
            // null ID is compared with the empty string because concatenating null adds nothing.
            int count = 0;
            // 文件被引用的个数
            count = ReferenceDbContext.CountByWhere("file_id = '" + SqlText.Escape(param) + "'");
            return count;
        }
    }
}
