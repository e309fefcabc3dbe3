/*
 * Removes a GSD file's database records. Each section service first deletes its data under the
 * file Id, and the file record itself is deleted last through the event server. The file Id is
 * read from the Id field of the given file JSON and used as the parent key for every call.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFileBBService", Type = typeof(IDataLinkGSDFileBBService))]
    public class DataLinkGSDFileBBServiceImpl : IDataLinkGSDFileBBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDLanguageBService")]
        public IDataLinkGSDLanguageBService LanguageService;

        [AppResource("DataLinkGSDCategoryBService")]
        public IDataLinkGSDCategoryBService CategoryService;

        [AppResource("DataLinkGSDDeviceIdentityBService")]
        public IDataLinkGSDDeviceIdentityBService DeviceIdentityService;

        [AppResource("DataLinkGSDFamilyBService")]
        public IDataLinkGSDFamilyBService FamilyService;

        [AppResource("DataLinkGSDDeviceAccessPointItemBService")]
        public IDataLinkGSDDeviceAccessPointItemBService DeviceService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 删除GSD文件
        /// </summary>
        /// <param name="fileJToken">GSD文件（JSON数据）</param>
        public void DeleteFile(JToken fileJToken)
        {
            log.Debug("删除GSD文件...");

            // A missing Id reads as null and is passed to every delete call unchanged.
            string fileId = fileJToken.Value<string>("Id");

            // Children go before the file record; the identity call in turn removes its text
            // references before the identity itself.
            DeviceIdentityService.DeleteIdentityByParentId(fileId);
            CategoryService.DeleteCategoryList(fileId);
            LanguageService.DeleteLanguageList(fileId);
            FamilyService.DeleteFamilyByParentId(fileId);
            DeviceService.DeleteDeviceList(fileId);

            log.Debug("调用数据库模块删除GSD文件");

            // Errors from this request are only logged, and no earlier deletion is undone.
            ServerClient.CreateRequest("/GSD/DeleteFile", fileId)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除GSD文件");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除GSD文件");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
