/*
 * Turns MBS rows from the P600 mapper into JSON for the view controller. Each method asks
 * MBSMapper for one MBSViewEntity, by id or by parent id, and serializes it with
 * JObject.FromObject. Null is returned when no row matched.
 */
using System;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using PelmeDor.P600.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Dao;
using PelmeDor.P600.Builder;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;
namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "P600MBSViewService", Type = typeof(IP600MBSViewService))]
    public class P600MBSViewServiceImpl : IP600MBSViewService, IMBSViewService
    {
        /// <summary>
        /// 数据库MBS数据
        /// </summary>
        [AppResource("P600MBSViewMapper")]
        public IP600MBSViewMapper MBSMapper;

        public JToken GetMBS(string param)
        {
            JToken mbsJson = null;
            MBSViewEntity mbs = MBSMapper.SelectMBS(param);
            if (mbs != null)
            {
                // The entity's public properties become JSON properties under their own names; the
                // builder reads Enable and Id from this JSON.
                mbsJson = JObject.FromObject(mbs);
            }
            return mbsJson;
        }
        #region 获取MBS by ParentId
        /// <summary>
        /// 通过ParentId获取设备MBS
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetMBSByParentId(string param)
        {
            JToken mbsJson = null;
            MBSViewEntity mbs = MBSMapper.SelectMBSByParentId(param);
            if (mbs != null)
            {
                // This is the same conversion as GetMBS, applied to the first MBS found under the
                // parent id.
                mbsJson = JObject.FromObject(mbs);
            }
            return mbsJson;
        }
        #endregion
    }
}
