/*
 * Maps project calls under the "/Project" path straight to ProjectService and adds no logic of its
 * own. "/Project/Get" and "/Project/Add" are the paths DataLinkProjectServiceImpl requests during
 * startup. Add returns the new project id and Get returns the stored project as JSON, or null when
 * there is none. The splitter and simulation calls read or write fields of that same single
 * project.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller {
    /// <summary>
    /// <para>项目_控制器</para>
    /// </summary>
    [AppController("/Project")]
    public class ProjectController
    {   
        [AppResource("ProjectService")]
        public IProjectService ProjectService;

        /// <summary>
        /// <para>添加项目</para>
        /// </summary>
        /// <param name="param">项目参数</param>
        /// <returns>项目ID</returns>
        [AppUri("Add")]
        public String AddProject([AppParameter] JToken param) {  
            return ProjectService.AddProject(param);
        }

        /// <summary>
        /// <para>获取项目</para>
        /// </summary>
        /// <returns>项目</returns>
        [AppUri("Get")]
        public JToken GetProject() { 
            return ProjectService.GetProject();
        }

        /// <summary>
        /// <para>更新分割器距离</para>
        /// </summary>
        /// <param name="param">分割器距离</param>
        [AppUri("UpdateSplitterDistance")]
        public void UpdateSplitterDistance([AppParameter] int param) { 
            // The int arrives as the request parameter and is passed on unchanged; nothing here
            // checks its range.
            ProjectService.UpdateSplitterDistance(param);
        }

        /// <summary>
        /// <para>获取分割器距离</para>
        /// </summary>
        /// <returns>分割器距离</returns>
        [AppUri("GetSplitterDistance")]
        public int GetSplitterDistance() { 
            return ProjectService.GetSplitterDistance();
        }
        
        /// <summary>
        /// <para>是否是仿真</para>
        /// </summary>
        /// <returns>是否是仿真</returns>
        [AppUri("IsSimulation")]
        public bool IsSimulation() {
            return ProjectService.IsSimulation();
        }
    }
}
