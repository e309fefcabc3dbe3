/*
 * Adds or removes a hub's channel controllers in bulk. Adding resolves the hub once and fills in
 * its name and description, then calls the A service for each entry with one shared parameter
 * token. Removing reads the hub's controller list and passes each entry to the B service. Per-item
 * results are not collected, so a failed entry, which AddLOC reports with a null or empty id, does
 * not stop the loop.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using CSS = Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据访问层通道控制器服务D，实现服务接口
    /// </summary>
    [AppService(Name = "DataLinkLOCDService", Type = typeof(IDataLinkLOCDService))]
    public class DataLinkLOCDServiceImpl: IDataLinkLOCDService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        //事件服务端客户端
        [AppResource]
        public CSS.IEventServerClient ServerClient;

        //数据库通道控制器服务A
        [AppResource("DataLinkLOCAService")]
        public IDataLinkLOCAService LOCAService;

        //数据库通道控制器服务B
        [AppResource("DataLinkLOCBService")]
        public IDataLinkLOCBService LOCBService;

        /// <summary>
        /// 添加通道控制器列表
        /// </summary>
        /// <param name="addLOCListParam">添加通道控制器列表时所需要的参数</param>
        /// <param name="locJArray">通道控制器列表，其数据结构如下:
        /// [
        ///     {
        ///         //通道控制器类型，IO_MODULE表示IO模块，PLC表示PLC主模块，OPC表示OPC通道，MODMASTER表示Modbus主站，MODSLAVE表示Modbus从站
        ///         "LOCType": "", 
        ///
        ///         //通道控制器类型名称
        ///         "LOCTypeName": "", 
        ///
        ///         //通道控制器协议, PGM表示第三方协议，BAS_PN_IO表示PROFINET_IO，BAS_MODBUS_TCP表示MODBUS_TCP
        ///         "Protocol": "", 
        ///
        ///         //参数
        ///         "Argument": "", 
        ///
        ///         //开出量点数
        ///         "DOCount": 0, 
        ///
        ///         //开入量点数
        ///         "DICount": 0,
        ///
        ///         //模出量点数
        ///         "AOCount": 0, 
        ///
        ///         //模入量点数
        ///         "AICount": 0, 
        ///
        ///         //模块列表
        ///         "ModuleList": []
        ///     }
        /// ]
        /// </param>
        public void AddLOCList(JToken addLOCListParam, JArray locJArray)
        {
            log.Debug("添加通道控制器列表...");

            //如果通道控制器列表为空
            if (locJArray == null){}
            else
            {
                //如果通道控制器列表不为空
                if (locJArray.Count >= 1)
                {
                    //调用数据库模块获取通道集线器
                    log.Debug("调用数据库模块获取通道集线器");

                    // The hub is fetched here only to check that it exists and to fill in a
                    // missing name or description; AddLOC fetches it again for each entry.
                    JToken hubJToken = null;

                    string hubId = addLOCListParam.Value<string>("ParentId");

                    ServerClient.CreateRequest("/LOC/GetHub", hubId).Success((hubObject) =>
                    {
                        log.Debug("数据库模块成功获取通道集线器");

                        hubJToken = hubObject as JToken;
                    }).Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取通道集线器");
                    }).Request();

                    if (hubJToken == null)
                    {
                        log.Error("无法获取通道集线器");

                        log.Debug("添加完成");

                        // No entry is added when the hub cannot be read.
                        return;
                    }

                    string hubName = addLOCListParam.Value<string>("ParentName");
                    string hubDescription = addLOCListParam.Value<string>("ParentDescription");

                    //通道集线器名称
                    if (string.IsNullOrEmpty(hubName)){ hubName = hubJToken.Value<string>("Name"); }

                    //通道集线器描述
                    if (string.IsNullOrEmpty(hubDescription)){ hubDescription = hubJToken.Value<string>("Description"); }


                    // The same token is reused for every entry. AddLOC only reads it, so all
                    // entries share these values.
                    JToken locParam = new JObject();
                    locParam["ParentId"] = hubId;
                    locParam["ParentName"] = hubName;
                    locParam["ParentDescription"] = hubDescription;

                    //遍历添加每个通道控制器
                    foreach (JToken locJToken in locJArray)
                    {
                        // AddLOC reads the controller list afresh on each call, so any earlier
                        // addition the list returns counts toward the next number. In an empty hub
                        // the first entry gets number 0 and stays non-extended; the second sees
                        // one non-extended entry, gets number 1 and is extended. The returned ids
                        // are discarded.
                        LOCAService.AddLOC(locParam, locJToken);
                    }
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除通道控制器列表
        /// </summary>
        /// <param name="param">删除通道控制器列表时所需要的参数</param>
        public void DeleteLOCList(string param)
        {
            log.Debug("删除通道控制器列表...");

            #region 获取通道控制器列表
            log.Debug("调用数据库模块获取需要删除的通道控制器列表");

            JArray locJArray = null;

            // param is the hub id. The listed entries go straight to DeleteLOC, which reads
            // ParentId and Id from each one.
            ServerClient.CreateRequest("/LOC/GetLOCList", param).Success((locListObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的通道控制器列表");

                locJArray = locListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的通道控制器列表");
            }).Request();
            #endregion

            //如果通道控制器列表不为空
            if (locJArray == null) { }
            else if (locJArray.Count >= 1)
            {
                //遍历通道控制器列表，删除每个通道控制器
                foreach (JToken locJToken in locJArray)
                {
                    // The B service is used rather than C, so no list refresh follows each
                    // removal.
                    LOCBService.DeleteLOC(locJToken);
                }
            }

            log.Debug("删除完成");
        }
    }
}
