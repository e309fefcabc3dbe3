/*
 * Adds and reads the GSD project under /GSD through the GSDProjectService resource. AddProject
 * passes a JToken and returns the service's string. GetProject takes no parameter and returns one
 * JToken, so any limit to a single project must be enforced in the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 这个控制器用于保存GSD工程，但只能保存一份，GSD工程是唯一的
    /// 该控制器接收一个ProjectName的参数，通过它来新建一个工程
    /// </summary>
    [AppController("/GSD")]
    public class GSDProjectController
    {
        [AppResource("GSDProjectService")]
        public Service.IGSDProjectService ProjectService;

        /// <summary>
        /// 添加工程
        /// </summary>
        [AppUri("AddProject")]
        public String AddProject([AppParameter] JToken param)
        {
            return ProjectService.AddProject(param);
        }

        /// <summary>
        /// 获取工程
        /// </summary>
        [AppUri("GetProject")]
        public JToken GetProject()
        {
            return ProjectService.GetProject();
        }
    }
}
