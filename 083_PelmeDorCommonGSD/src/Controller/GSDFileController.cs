/*
 * Manages GSD library file records under /GSD by passing each call to the GSDFileService resource.
 * Add takes a JToken and returns a string, the list comes back as a JArray, and a single record is
 * fetched by a string or by a name string. Delete also takes a string. The controller keeps no
 * state and checks nothing, so empty or unknown parameters reach the service exactly as sent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// GSD文件的控制器
    /// </summary>
    [AppController("/GSD")]
    public class GSDFileController
    {
        /// <summary>
        /// 文件服务
        /// </summary>
        [AppResource("GSDFileService")]
        public Service.IGSDFileService FileService;

        /// <summary>
        /// 添加一个库文件
        /// </summary>
        [AppUri("AddFile")]
        public String AddFile([AppParameter] JToken param)
        {
            return FileService.AddFile(param);
        }

        /// <summary>
        /// 获取DataSource列表
        /// </summary>
        [AppUri("GetFileList")]
        public JArray GetFileList()
        {
            return FileService.GetFileList();
        }

        /// <summary>
        /// 获取具体的一个DataSource
        /// </summary>
        [AppUri("GetFile")]
        public JToken GetFile([AppParameter] String param)
        {
            return FileService.GetFile(param);
        }

        /// <summary>
        /// 通过名称获取DataSource
        /// </summary>
        [AppUri("GetFileByName")]
        public JToken GetFileByName([AppParameter] String param)
        {
            return FileService.GetFileByName(param);
        }

        /// <summary>
        /// 删除DataSource
        /// </summary>
        [AppUri("DeleteFile")]
        public void DeleteFile([AppParameter] String param)
        {
            FileService.DeleteFile(param);
        }
    }
}
