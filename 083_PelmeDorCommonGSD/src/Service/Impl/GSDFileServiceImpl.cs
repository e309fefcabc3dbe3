/*
 * Stores, lists, finds and deletes GSD file records through GSDFileDbContext, with JSON tokens in
 * and out. AddFile gives each new record a GUID id and returns it, and GetFile and DeleteFile take
 * that id as the primary key. GetFileByName finds a record by exact name, and GetFileList returns
 * all records sorted by name. Found entities become a JObject or a JArray, and empty results come
 * back as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileService", Type = typeof(IGSDFileService))]
    public class GSDFileServiceImpl : IGSDFileService
    {
        /// <summary>
        /// GSD文件对象操作类
        /// </summary>
        [AppResource("GSDFileDbContext")]
        public GSDFileDbContext FileDbContext;

        /// <summary>
        /// 新增GSD文件接口
        /// </summary>
        /// <param name="param">新增的GSD文件</param>
        /// <returns>新增的GSD文件编号</returns>
        public string AddFile(JToken param)
        {
            string result = null;

            // Any Id in the token is overwritten with the generated GUID, so the caller must keep
            // the returned string to address this file later.
            GSDFileEntity file = param.ToObject<GSDFileEntity>();
            //由于编号非自增，设置一个uuid
            result = Guid.NewGuid().ToString();
            file.Id = result;
            FileDbContext.Add(file);

            return result;
        }

        /// <summary>
        /// 获取GSD文件列表接口
        /// </summary>
        /// <returns>GSD列表</returns>
        public JArray GetFileList()
        {
            JArray result = null;
            //GSD
            List<GSDFileEntity> lFiles = FileDbContext.SelectByWhere("1 = 1 ORDER BY name");
            // No files leaves result null rather than an empty JArray.
            if (lFiles != null && lFiles.Count > 0)
            {
                result = JArray.FromObject(lFiles);
            }

            return result;
        }

        /// <summary>
        /// 获取GSD文件接口
        /// </summary>
        /// <param name="param">GSD文件编号</param>
        /// <returns>GSD文件</returns>
        public JToken GetFile(string param)
        {
            JToken result = null;
            // Looks the file up by the GUID id from AddFile.
            GSDFileEntity authData = FileDbContext.SelectByPrimaryKey(param);
            if (authData != null)
            {
                result = JObject.FromObject(authData);
            }

            return result;
        }

        /// <summary>
        /// 根据名称获取GSD文件接口
        /// </summary>
        /// <param name="param">名称</param>
        /// <returns>GSD文件</returns>
        public JToken GetFileByName(string param)
        {
            JToken result = null;
            // The name must match exactly after quote escaping, and the result is one entity or
            // null.
            GSDFileEntity authData = FileDbContext.SelectOneByWhere("name = '" + EscapeSql(param) + "'");
            if (authData != null)
            {
                result = JObject.FromObject(authData);
            }

            return result;
        }

        /// <summary>
        /// 删除GSD文件接口
        /// </summary>
        /// <param name="param">GSD文件编号</param>
        public void DeleteFile(string param)
        {
            // Deletes by the GUID id returned from AddFile.
            FileDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes, so a name like a'b.xml is written a''b.xml in the literal;
            // null passes through.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
