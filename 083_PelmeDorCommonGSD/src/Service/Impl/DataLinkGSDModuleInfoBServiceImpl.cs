/*
 * Deletes the GSD module info stored under one parent id, together with its links. Category
 * references and text references for that parent are removed first through their services. Then
 * the module rows themselves are removed through "/GSD/Module/DeleteInfoByParentId". A failed
 * final delete is only logged, and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD模块信息数据链接B服务实现类
    /// </summary>
    [AppService(
            Name = "DataLinkGSDModuleInfoBService",
            Type = typeof(IDataLinkGSDModuleInfoBService)
        )]
    public class DataLinkGSDModuleInfoBServiceImpl : IDataLinkGSDModuleInfoBService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDCategoryReferenceBService")]
        public IDataLinkGSDCategoryReferenceBService CategoryReferenceService;

        [AppResource("DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        #endregion

        #region IDataLinkGSDModuleInfoBService 成员

        /// <summary>
        /// 根据父标识删除GSD模块信息
        /// </summary>
        /// <param name="param">设备的标识</param>
        public void DeleteInfoParentId(string param)
        {
            log.Debug("删除GSD模块信息...");

            // The same parent id string goes unchanged to all three deletes. The reference deletes
            // run before the module delete, the reverse of the order in which AddInfo creates
            // them.
            CategoryReferenceService.DeleteReferenceList(param);
            TextReferenceService.DeleteReferenceByParentId(param);

            log.Debug("调用数据库模块删除GSD模块信息");
            ServerClient.CreateRequest("/GSD/Module/DeleteInfoByParentId", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除GSD模块信息");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除GSD模块信息");
                    })
                    .Request();

            log.Debug("删除完成");
        }

        #endregion
    }
}
