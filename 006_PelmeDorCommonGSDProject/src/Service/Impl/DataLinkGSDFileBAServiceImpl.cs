/*
 * Stores a parsed GSD file in the project database. It pulls seven child lists out of
 * ProfileBody.ApplicationProcess, with the two submodule lists nested under SubmoduleList. It asks
 * the server to create a file record from the name alone. With the returned ID as the parent, it
 * hands each non-empty list to its own service in this order: languages, categories, values, port
 * submodules, submodules, modules and device access points. Any missing node or non-array value
 * leaves that list null, so it is skipped. The method returns the new file ID, or null when the
 * server created nothing, in which case no list is stored.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDFileBAService", Type = typeof(IDataLinkGSDFileBAService))]
    public class DataLinkGSDFileBAServiceImpl : IDataLinkGSDFileBAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDLanguageAService")]
        public IDataLinkGSDLanguageAService LanguageService;

        [AppResource("Project.DataLinkGSDCategoryAService")]
        public IDataLinkGSDCategoryAService CategoryService;

        [AppResource("Project.DataLinkGSDValueAService")]
        public IDataLinkGSDValueAService ValueService;

        [AppResource("Project.DataLinkGSDPortSubModuleAService")]
        public IDataLinkGSDPortSubModuleAService PortSubModuleService;

        [AppResource("Project.DataLinkGSDSubModuleAService")]
        public IDataLinkGSDSubModuleAService SubModuleService;

        [AppResource("Project.DataLinkGSDModuleAService")]
        public IDataLinkGSDModuleAService ModuleService;

        [AppResource("Project.DataLinkGSDDeviceAccessPointItemAService")]
        public IDataLinkGSDDeviceAccessPointItemAService DeviceService;

        #region IDataLinkGSDFileBAService 成员实现

        /// <summary>
        /// param is expected to hold "Name" and "ProfileBody.ApplicationProcess" with the lists. A
        /// missing ProfileBody still creates an empty file record with only its name.
        /// </summary>
        public string AddFile(JToken param)
        {
            log.Debug("添加项目的GSD文件...");

            var fileId = default(string);
            //获取文件名称、版本、数据集信息
            var fileName = param.Value<string>("Name");

            var externalTextListJArray = default(JArray);
            var categoryListJArray = default(JArray);
            var valueListJArray = default(JArray);
            var portSubmoduleItemListJArray = default(JArray);
            var submoduleItemListJArray = default(JArray);
            var moduleListJArray = default(JArray);
            var deviceAccessPointListJArray = default(JArray);

            //获取属性轮廓信息
            var profileBody = param["ProfileBody"];
            if (profileBody != null)
            {
                //获取应用过程信息
                var applicationProcess = profileBody["ApplicationProcess"];
                if (applicationProcess != null)
                {
                    //获取外部文本列表(语言列表)
                    externalTextListJArray = (applicationProcess["ExternalTextList"] as JArray);
                    //获取Category列表
                    categoryListJArray = (applicationProcess["CategoryList"] as JArray);
                    //获取Value列表
                    valueListJArray = (applicationProcess["ValueList"] as JArray);
                    //获取子模块列表
                    var submoduleList = applicationProcess["SubmoduleList"];
                    if (submoduleList != null)
                    {
                        //获取接口子模块列表
                        portSubmoduleItemListJArray = (submoduleList["PortSubmoduleItemList"] as JArray);
                        //获取子模块列表
                        submoduleItemListJArray = (submoduleList["SubmoduleItemList"] as JArray);
                    }

                    //获取模块列表
                    moduleListJArray = (applicationProcess["ModuleList"] as JArray);
                    //获取设备访问点列表
                    deviceAccessPointListJArray = (applicationProcess["DeviceAccessPointList"] as JArray);
                }
            }

            log.Debug("调用数据库模块添加项目的GSD文件");
            var fileJToken = new JObject();
            fileJToken["Name"] = fileName;
            // Only the name is sent. The returned ID is the only link between the file record and
            // all the child records added below.
            ServerClient
                .CreateRequest("/Project/GSD/AddFile", fileJToken)
                .Success(fileIdObject =>
                {
                    log.Debug("数据库模块成功添加项目的GSD文件");
                    // A non-string result leaves fileId null, which takes the failure branch
                    // below.
                    fileId = fileIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD文件");
                })
                .Request();

            // On failure none of the child lists are stored, and null is returned.
            if (string.IsNullOrEmpty(fileId))
            {
                log.Error("无法添加的项目的GSD文件");
            }
            else
            {
                if ((externalTextListJArray != null) && (externalTextListJArray.Count > 0))
                {
                    var textParamJToken = new JObject();
                    // The language list gets only ParentId and no FileId, unlike all the other
                    // lists.
                    textParamJToken["ParentId"] = fileId;
                    LanguageService.AddLanguageList(textParamJToken, externalTextListJArray);
                }

                if ((categoryListJArray != null) && (categoryListJArray.Count > 0))
                {
                    var categoryParamJToken = new JObject();
                    categoryParamJToken["ParentId"] = fileId;
                    // Both ParentId and FileId are the file ID because these lists sit directly
                    // under the file. Services further down, such as the bit-data one, receive a
                    // different ParentId while FileId stays the file's.
                    categoryParamJToken["FileId"] = fileId;
                    CategoryService.AddCategoryList(categoryParamJToken, categoryListJArray);
                }

                if ((valueListJArray != null) && (valueListJArray.Count > 0))
                {
                    var valueParamJToken = new JObject();
                    valueParamJToken["ParentId"] = fileId;
                    valueParamJToken["FileId"] = fileId;
                    ValueService.AddValueList(valueParamJToken, valueListJArray);
                }

                if ((portSubmoduleItemListJArray != null) && (portSubmoduleItemListJArray.Count > 0))
                {
                    var portSubmoduleParamJToken = new JObject();
                    portSubmoduleParamJToken["ParentId"] = fileId;
                    portSubmoduleParamJToken["FileId"] = fileId;
                    // These service calls return nothing, so a failure inside one list does not
                    // stop the lists after it from being added.
                    PortSubModuleService.AddModuleList(portSubmoduleParamJToken, portSubmoduleItemListJArray);
                }

                if ((submoduleItemListJArray != null) && (submoduleItemListJArray.Count > 0))
                {
                    var submoduleParamJToken = new JObject();
                    submoduleParamJToken["ParentId"] = fileId;
                    submoduleParamJToken["FileId"] = fileId;
                    SubModuleService.AddModuleList(submoduleParamJToken, submoduleItemListJArray);
                }

                if ((moduleListJArray != null) && (moduleListJArray.Count > 0))
                {
                    var moduleParamJToken = new JObject();
                    moduleParamJToken["ParentId"] = fileId;
                    moduleParamJToken["FileId"] = fileId;
                    ModuleService.AddModuleList(moduleParamJToken, moduleListJArray);
                }

                if ((deviceAccessPointListJArray != null) && (deviceAccessPointListJArray.Count > 0))
                {
                    var deviceAccessPointParamJToken = new JObject();
                    deviceAccessPointParamJToken["ParentId"] = fileId;
                    deviceAccessPointParamJToken["FileId"] = fileId;
                    DeviceService.AddDeviceList(deviceAccessPointParamJToken, deviceAccessPointListJArray);
                }
            }

            log.Debug("添加完成");
            // Callers get null or empty when the file record could not be created.
            return fileId;
        }
        #endregion

        static private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
