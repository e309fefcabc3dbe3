/*
 * Relays GSD file operations to the FileService field: add, list, read by id or by name, and
 * delete by id. Each method passes its argument and result through unchanged, so existence checks
 * and anything a delete removes along with the file are handled by the service. The field must be
 * set before any call, or every method throws NullReferenceException.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD文件控制器
    /// </summary>
    [AppController("/Project/GSD", Description = "GSD文件控制器")]
    public class GSDFileController
    {
        /// <summary>
        /// GSD文件服务
        /// </summary>
        [AppResource("Project.GSDFileService", Description ="GSD文件服务")]
        public IGSDFileService FileService;

        /// <summary>
        /// 新增GSD文件
        /// </summary>
        /// <param name="param">GSD文件传输参数</param>
        /// <returns>文件ID或空</returns>
        [AppUri("AddFile", Description = "新增GSD文件")]
        public String AddFile([AppParameter] JToken param)
        {
            // Returns the new file id as produced by the service; the doc comment allows an empty
            // result, which callers should check before treating it as an id.
            return FileService.AddFile(param);
        }

        /// <summary>
        /// 获取GSD文件列表
        /// </summary>
        /// <returns>GSD文件列表</returns>
        [AppUri("GetFileList", Description = "获取GSD文件列表")]
        public JArray GetFileList()
        {
            return FileService.GetFileList();
        }

        /// <summary>
        /// 获取GSD文件
        /// </summary>
        /// <param name="param">通用参数，文件ID</param>
        /// <returns>GSD文件</returns>
        [AppUri("GetFile", Description = "获取GSD文件")]
        public JToken GetFile([AppParameter()]string param)
        {
            return FileService.GetFile(param);
        }

        /// <summary>
        /// 获取GSD文件通过文件名称
        /// </summary>
        /// <param name="param">通用参数，文件名称，格式{FileName:"String"}</param>
        /// <returns>GSD文件</returns>
        [AppUri("GetFileByName", Description = "获取GSD文件通过文件名称")]
        public JToken GetFileByName([AppParameter()]string param)
        {
            // The name arrives as a string that the doc comment describes as a JSON object with a
            // FileName member; it is not parsed here.
            return FileService.GetFileByName(param);
        }

        /// <summary>
        /// 删除GSD文件
        /// </summary>
        /// <param name="param">通用参数，文件ID</param>
        [AppUri("DeleteFile", Description = "删除GSD文件")]
        public void DeleteFile([AppParameter()] string param)
        {
            FileService.DeleteFile(param);
        }
    }
}
