/*
 * Handles identity records under /GSD/Device through the GSDDeviceIdentityService resource.
 * AddIdentity returns the service's string result, and the lookup and the delete both key on a
 * parent id string. Nothing is checked or converted here, so every rule linking parents and
 * identities lives in the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/GSD/Device")]
    public class GSDDeviceIdentityController
    {
        [AppResource("GSDDeviceIdentityService")]
        public Service.IGSDDeviceIdentityService IdentityService;

        [AppUri("AddIdentity")]
        public String AddIdentity([AppParameter] JToken param)
        {
            return IdentityService.AddIdentity(param);
        }

        /// <summary>
        /// 通过DeviceAccessPointItemId获取Identity
        /// </summary>
        [AppUri("GetIdentityByParentId")]
        public JToken GetIdentityByParentId([AppParameter] String param)
        {
            return IdentityService.GetIdentityByParentId(param);
        }

        /// <summary>
        /// 通过DeviceAccessPointItemId的值删除Identity
        /// </summary>
        [AppUri("DeleteIdentityByParentId")]
        public void DeleteIdentityByParentId([AppParameter] String param)
        {
            IdentityService.DeleteIdentityByParentId(param);
        }
    }
}
