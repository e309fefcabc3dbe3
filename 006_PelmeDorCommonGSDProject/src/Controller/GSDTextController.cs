/*
 * Relays GSD text data operations to the TextService field: adding text, reading text by GSD id,
 * and deleting a list of texts. Each method is a single call with no checks, so the field must be
 * set before use, or every call throws NullReferenceException.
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
    /// GSD文本数据控制器
    /// </summary>
    [AppController("/Project/GSD", Description = "GSD文本数据控制器")]
    public class GSDTextController
    {
        /// <summary>
        /// GSD文本数据服务
        /// </summary>
        [AppResource("Project.GSDTextService", Description ="GSD文本数据服务")]
        public IGSDTextService TextService;

        /// <summary>
        /// 新增GSD文本数据
        /// </summary>
        /// <param name="param">GSD文本数据传输参数</param>
        /// <returns>文本数据ID或空</returns>
        [AppUri("AddText", Description = "新增GSD文本数据")]
        public String AddText([AppParameter] JToken param)
        {
            return TextService.AddText(param);
        }

        /// <summary>
        /// 获取GSD文本数据列表通过GSD的id
        /// </summary>
        /// <param name="param">通用参数，格式{"Id":"String","ProjectId":"String"}</param>
        /// <returns>GSD文本数据列表</returns>
        [AppUri("GetTextByGSDId", Description = "获取GSD文本数据列表通过GSD的id")]
        public JToken GetTextByGSDId([AppParameter] JToken param)
        {
            // Takes a JToken object with Id and ProjectId, the same shape the category and device
            // controllers use for their by-GSD-id reads.
            return TextService.GetTextByGSDId(param);
        }

        /// <summary>
        /// 删除GSD文本数据列表
        /// </summary>
        /// <param name="param">通用参数，格式[文本ID]</param>
        [AppUri("DeleteTextList", Description = "删除GSD文本数据列表")]
        public void DeleteTextList([AppParameter()] string param)
        {
            // The list of text ids arrives as one string, and splitting it is up to the service.
            TextService.DeleteTextList(param);
        }
    }
}
