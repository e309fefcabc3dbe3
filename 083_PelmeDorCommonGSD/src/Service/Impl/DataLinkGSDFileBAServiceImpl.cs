/*
 * Records a parsed GSD file and its sections in the database through the event server. AddFile
 * picks DeviceIdentity, DeviceFunction.Family and the ApplicationProcess lists (ExternalTextList,
 * CategoryList, DeviceAccessPointList) out of ProfileBody. It stores the file by Name to get its
 * Id, then hands each present section to its own service with that Id as ParentId. The identity,
 * category and access point calls also get the Id as FileId. Nothing beyond the file record is
 * stored when no Id comes back.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFileBAService", Type = typeof(IDataLinkGSDFileBAService))]
    public class DataLinkGSDFileBAServiceImpl : IDataLinkGSDFileBAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDLanguageAService")]
        public IDataLinkGSDLanguageAService LanguageService;

        [AppResource("DataLinkGSDCategoryAService")]
        public IDataLinkGSDCategoryAService CategoryService;

        [AppResource("DataLinkGSDDeviceIdentityAService")]
        public IDataLinkGSDDeviceIdentityAService DeviceIdentityService;

        [AppResource("DataLinkGSDFamilyAService")]
        public IDataLinkGSDFamilyAService FamilyService;

        [AppResource("DataLinkGSDDeviceAccessPointItemAService")]
        public IDataLinkGSDDeviceAccessPointItemAService DeviceService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加GSD文件
        /// </summary>
        /// <param name="fileJToken">GSD文件（JSON格式）</param>
        public void AddFile(JToken fileJToken)
        {
            log.Debug("添加GSD文件...");

            string name = fileJToken.Value<string>("Name");

            JArray languageList = null;
            JArray categoryList = null;
            JToken deviceJToken = null;
            JToken familyJToken = null;
            JArray deviceList = null;

            // A missing ProfileBody, or a missing branch inside it, leaves the matching variables
            // null, so that part is skipped later while the file record is still added.
            JToken profileJToken = fileJToken["ProfileBody"];
            if (profileJToken != null)
            {
                deviceJToken = profileJToken["DeviceIdentity"];

                JToken deviceFunctionJToken = profileJToken["DeviceFunction"];
                if (deviceFunctionJToken != null)
                {
                    familyJToken = deviceFunctionJToken["Family"];
                }

                JToken applicationProcessJToken = profileJToken["ApplicationProcess"];
                if (applicationProcessJToken != null)
                {
                    // The as casts turn any value that is not a JSON array into null, which is
                    // treated like an absent list.
                    languageList = applicationProcessJToken["ExternalTextList"] as JArray;
                    categoryList = applicationProcessJToken["CategoryList"] as JArray;
                    deviceList = applicationProcessJToken["DeviceAccessPointList"] as JArray;
                }
            }

            log.Debug("调用数据库模块添加GSD文件");

            // Set only by the Success callback; every child record below is keyed by it.
            string fileId = null;

            // Only the Name goes into the file record; the sections are stored by the services
            // below.
            JToken dataJToken = new JObject();
            dataJToken["Name"] = name;

            ServerClient.CreateRequest("/GSD/AddFile", dataJToken)
                .Success((fileIdObjecty) =>
                {
                    log.Debug("数据库模块成功添加GSD文件");
                    fileId = fileIdObjecty as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加GSD文件");
                })
                .Request();

            if (string.IsNullOrEmpty(fileId))
            {
                log.Error("无法添加GSD文件");
            }
            else
            {
                if (deviceJToken != null)
                {
                    // ParentId and FileId are the same here because the identity hangs directly
                    // under the file; the identity service passes FileId on to its text reference.
                    JToken addIdentityParam = new JObject();
                    addIdentityParam["ParentId"] = fileId;
                    addIdentityParam["FileId"] = fileId;
                    DeviceIdentityService.AddIdentity(addIdentityParam, deviceJToken);
                }

                // Family gets only ParentId; the family service reads no FileId.
                if (familyJToken != null)
                {
                    JToken addFamilyParam = new JObject();
                    addFamilyParam["ParentId"] = fileId;
                    FamilyService.AddFamily(addFamilyParam, familyJToken);
                }

                // Empty arrays are skipped as well as missing ones, so the list services never
                // receive zero items from here.
                if (languageList != null && languageList.Count > 0)
                {
                    JToken addLanguageParam = new JObject();
                    addLanguageParam["ParentId"] = fileId;
                    LanguageService.AddLanguageList(addLanguageParam, languageList);
                }

                if (categoryList != null && categoryList.Count > 0)
                {
                    JToken addCategoryParam = new JObject();
                    addCategoryParam["ParentId"] = fileId;
                    addCategoryParam["FileId"] = fileId;
                    CategoryService.AddCategoryList(addCategoryParam, categoryList);
                }

                if (deviceList != null && deviceList.Count > 0)
                {
                    JToken addDeviceParam = new JObject();
                    addDeviceParam["ParentId"] = fileId;
                    addDeviceParam["FileId"] = fileId;
                    DeviceService.AddDeviceList(addDeviceParam, deviceList);
                }
            }

            log.Debug("添加完成");
        }
    }
}
