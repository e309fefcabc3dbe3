/*
 * Assembles the full view of one device access point item from several lookup services. GetDevice
 * copies the input and then fills it in a fixed order. First come vendor fields from the device
 * identity and family fields from the family record, both looked up by the item's ParentId. Next
 * come the category and subcategory names and the module info, looked up by the item's Id, and
 * last the item's own Name and Info texts. Because of this order, later non-empty values overwrite
 * earlier ones for the same field, and a lookup that returns null leaves its fields out.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDDeviceAccessPointItemAService", Type = typeof(ITransportGSDDeviceAccessPointItemAService))]
    public class TransportGSDDeviceAccessPointItemAServiceImpl : ITransportGSDDeviceAccessPointItemAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportGSDDeviceIdentityBService")]
        public ITransportGSDDeviceIdentityBService IdentityService;

        [AppResource("TransportGSDFamilyService")]
        public ITransportGSDFamilyService FamilyService;

        [AppResource("TransportGSDCategoryBService")]
        public ITransportGSDCategoryBService CategoryService;

        [AppResource("TransportGSDModuleInfoService")]
        public ITransportGSDModuleInfoService ModuleInfoService;

        [AppResource("TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        public JToken GetDevice(JToken param)
        {
            log.Debug("获取GSD设备接入点项...");
            // Deep copy, so the fields added below do not change the caller's token.
            var deviceJToken = param.DeepClone();
            // ParentId keys the identity and family lookups; Id keys the category, module info and
            // text lookups.
            var parentId = param.Value<string>("ParentId");
            var id = param.Value<string>("Id");

            var identityJToken = IdentityService.GetIdentityByParentId(parentId);
            if (identityJToken != null)
            {
                // Both fields are written even when the identity lacks them, in which case the
                // field is set to null. VendorId comes only from this step.
                var vendorId = identityJToken.Value<string>("VendorId");
                var vendorName = identityJToken.Value<string>("VendorName");
                deviceJToken["VendorId"] = vendorId;
                deviceJToken["VendorName"] = vendorName;
            }

            var familyJToken = FamilyService.GetFamilyByParentId(parentId);
            if (familyJToken != null)
            {
                var mainFamilyName = familyJToken.Value<string>("MainFamily");
                var productFamilyName = familyJToken.Value<string>("ProductFamily");
                deviceJToken["MainFamily"] = mainFamilyName;
                deviceJToken["ProductFamily"] = productFamilyName;
            }

            // Category and subcategory differ only in the reference category sent, "Category" or
            // "SubCategory". Each result contributes just its Name.
            var paramJToken = new JObject();
            paramJToken["ParentId"] = id;
            paramJToken["Category"] = "Category";
            var categoryJToken = CategoryService.GetCategoryByReference(paramJToken);
            if (categoryJToken != null)
            {
                var categoryNameString = categoryJToken.Value<string>("Name");
                deviceJToken["CategoryName"] = categoryNameString;
            }
            var subParamJToken = new JObject();
            subParamJToken["ParentId"] = id;
            subParamJToken["Category"] = "SubCategory";
            var subCategoryJToken = CategoryService.GetCategoryByReference(subParamJToken);
            if (subCategoryJToken != null)
            {
                var subCategoryNameString = subCategoryJToken.Value<string>("Name");
                deviceJToken["SubCategoryName"] = subCategoryNameString;
            }

            // Module info overrides the identity and family values when it has them. With identity
            // VendorName "A" and module info VendorName "B" the result holds "B", while an empty
            // module info value keeps "A".
            var moduleInfoJToken = ModuleInfoService.GetInfoByParentId(id);
            if(moduleInfoJToken != null)
            {
                var vendonName = moduleInfoJToken.Value<string>("VendorName");
                if (!string.IsNullOrEmpty(vendonName))
                    deviceJToken["VendorName"] = vendonName;
                var mainFamilyName = moduleInfoJToken.Value<string>("MainFamily");
                if (!string.IsNullOrEmpty(mainFamilyName))
                    deviceJToken["MainFamily"] = mainFamilyName;
                var productFamilyName = moduleInfoJToken.Value<string>("ProductFamily");
                if (!string.IsNullOrEmpty(productFamilyName))
                    deviceJToken["ProductFamily"] = productFamilyName;
                // Unlike the fields above, SerialNumber is set whenever module info exists, even
                // if its OrderNumber is missing.
                var orderNumber = moduleInfoJToken.Value<string>("OrderNumber");
                deviceJToken["SerialNumber"] = orderNumber;
            }

            // Name and Info texts are applied last and only when non-empty; otherwise any Name or
            // Info carried in the input copy remains.
            var nameParamJToken = new JObject();
            nameParamJToken["ParentId"] = id;
            nameParamJToken["Category"] = "Name";
            var deviceNameString = TextService.GetTextByReference(nameParamJToken);
            if (!string.IsNullOrEmpty(deviceNameString))
            {
                deviceJToken["Name"] = deviceNameString;
            }
            var infoParamJToken = new JObject();
            infoParamJToken["ParentId"] = id;
            infoParamJToken["Category"] = "Info";
            var deviceInfoString = TextService.GetTextByReference(infoParamJToken);
            if (!string.IsNullOrEmpty(deviceInfoString))
            {
                deviceJToken["Info"] = deviceInfoString;
            }

            log.Debug("获取完成");
            return deviceJToken;
        }
    }
}
