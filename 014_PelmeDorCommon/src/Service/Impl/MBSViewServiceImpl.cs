/*
 * Looks up one MBS view entity through the mapper, either by its own key or by parent id, and
 * returns it as a JObject, or null when none is found.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSViewService",Type = typeof(IMBSViewService))]
    public class MBSViewServiceImpl : IMBSViewService
    {
        [AppResource("MBSViewMapper")]
        public IMBSViewMapper MBSMapper;

        public JToken GetMBS(string param)
        {
            JToken MBSView = null;
            // param is passed to the mapper unchanged; no quoting is done here.
            MBSViewEntity entity = MBSMapper.SelectMBS(param);
            if (entity != null)
            {
                MBSView = JObject.FromObject(entity);
            }
            return MBSView;
        }
        /// <summary>
        /// Uses the same conversion as GetMBS; the mapper decides how the parent id is matched.
        /// </summary>
        public JToken GetMBSByParentId(string param)
        {
            JToken MBSView = null;
            MBSViewEntity entity = MBSMapper.SelectMBSByParentId(param);
            if (entity != null)
            {
                MBSView = JObject.FromObject(entity);
            }
            return MBSView;
        }
    }
}
