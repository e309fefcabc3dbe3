/*
 * Saves a list of network port records through the event server inside one database transaction.
 * For each port that is checked and has a non-empty IPAddress, the method also asks the common
 * module to apply that address.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 显示节点 - CM710从站设备 - 网络端口<br/>
    /// </summary>
    [AppService(Names = new string[] { "ETHPortBusinessService" }, Types = new Type[] {
        typeof(IETHPortBusinessService)
    })]
    public class ETHPortBusinessServiceImpl : IETHPortBusinessService
    {
        // Carries both the port update and the IP address change requests.
        [AppResource]
        public IEventServerClient ServerClient;

        // A single transaction spans the whole list, so a failure on a later port also rolls back
        // ports updated earlier.
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        // All ports and any IP change share one transaction. If any request fails, everything is
        // rolled back, and the error is logged and rethrown to the caller.
        public void UpdateETHList(JArray param)
        {
            log.Debug("修改网络端口列表...");

            SqlSession.BeginTransaction();

            try
            {
                foreach (JToken eth in param)
                {
                    // 调用数据仓库模块，更新网络端口
                    log.Debug("调用数据库模块修改网络端口");
                    // The port record is sent as it came in; its IP change, if any, follows its
                    // own update before the next port is processed.
                    ServerClient.CreateRequest("/ETHPort/UpdatePort", eth)
                        .Success((_) =>
                        {
                            log.Debug("数据库模块成功修改网络端口");
                        })
                        .Error((Exception ex) =>
                        {
                            throw new Exception("数据库模块未能成功修改网络端口", ex);
                        }).Request();

                    // Ports that are not checked are only saved; their address is not applied.
                    bool isChecked = eth.Value<bool>("IsChecked");
                    if (isChecked == true)
                    {
                        string ipAddress = eth.Value<string>("IPAddress");
                        // A null or empty IPAddress skips the address change, even for a checked
                        // port.
                        if (ipAddress != null && ipAddress.Length > 0)
                        {
                            // 调用公共模块，修改IP地址
                            log.Debug("调用公共模块修改IP地址");
                            // Only the address string is sent; the request carries no port id.
                            ServerClient.CreateRequest("/TRSM/UpdateIPAddress", ipAddress)
                                .Success((_) =>
                                {
                                    log.Debug("成功修改控制器设备的IP地址");
                                })
                                .Error((Exception ex) =>
                                {
                                    throw new Exception("无法修改控制器设备的IP地址", ex);
                                }).Request();
                        }
                    }
                }

                // Commit runs only after every port and its IP change have been sent.
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "未能成功修改网络端口列表");
                throw;
            }
            log.Debug("修改完成");
        }

    }

}
