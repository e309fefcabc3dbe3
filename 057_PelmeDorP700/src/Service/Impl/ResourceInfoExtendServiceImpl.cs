/*
 * Stores resource extension info through a db context for plain record operations and through a
 * mapper for the hardware version update. It converts JSON to and from ResourceInfoExtendEntity on
 * the way.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(
       Name = "ResourceInfoExtendService",
       Type = typeof(IResourceInfoExtendService))]
    public class ResourceInfoExtendServiceImpl : IResourceInfoExtendService
    {
        [AppResource("ResourceInfoExtendDbContext")]
        public ResourceInfoExtendDbContext ExtendDbContext;
        [AppResource("ResourceInfoExtendMapper")]
        public IResourceInfoExtendMapper ExtendMapper;

        public string AddInfo(JToken param)
        {
            string result = null;
            ResourceInfoExtendEntity info = param.ToObject<ResourceInfoExtendEntity>();
            // Any Id in the incoming JSON is replaced by a fresh GUID string, which is also the
            // value returned to the caller.
            result = Guid.NewGuid().ToString();
            info.Id = result;
            ExtendDbContext.Add(info);
            return result;
        }
        public void UpdateInfo(JToken param)
        {
            ResourceInfoExtendEntity info = param.ToObject<ResourceInfoExtendEntity>();
            ExtendDbContext.Update(info);
        }
        public void DeleteInfo(string param)
        {
            ExtendDbContext.DeleteByPrimaryKey(param);
        }

        public void UpdateHardwareVersion(JToken param)
        {
            // Reads the ResourceId and HardwareVersion keys from the JSON object; a missing key
            // yields null, which is passed on to the mapper as is.
            string resourceId = param.Value<string>("ResourceId");
            string hardwareVersion = param.Value<string>("HardwareVersion");
            ExtendMapper.UpdateHardwareVersion(resourceId, hardwareVersion);
        }
        public JToken GetInfo()
        {
            JToken result = null;
            List<ResourceInfoExtendEntity> list = ExtendDbContext.SelectAll();
            // Only the first stored record is returned; when none is stored, or the list is null,
            // the result is null.
            if (list != null && list.Count > 0)
            {
                ResourceInfoExtendEntity entity = list[0];
                result = JObject.FromObject(entity);
            }
            return result;
        }
    }
}
