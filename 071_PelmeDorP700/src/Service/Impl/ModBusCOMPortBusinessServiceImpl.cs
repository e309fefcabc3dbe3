/*
 * Updates the serial settings of one MODBUS COM port. The method reads six settings from param,
 * fetches the stored port by Id through the event server, copies the settings onto that record and
 * sends the whole record back for update inside one database transaction.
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
    /// 显示节点 - CM710从站设备 - MODBUS串行端口<br/>
    /// </summary>
    [AppService(Names = new string[] { "ModBusCOMPortBusinessService" }, Types = new Type[] {
        typeof(IModBusCOMPortBusinessService)
    })]
    public class ModBusCOMPortBusinessServiceImpl : IModBusCOMPortBusinessService
    {
        // Carries both the fetch and the update request for the port.
        [AppResource]
        public IEventServerClient ServerClient;

        // The transaction covers only the update; the earlier fetch runs before it starts.
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        // param must carry Id and the six settings; a setting missing from param is written to the
        // record as null.
        public void UpdateCOM(JToken param)
        {
            log.Debug("修改CM710从站设备的MODBUS串行端口");

            string id = param.Value<string>("Id");

            // All six settings are read as strings and stored unchanged, with no range or format
            // check.
            string baudRate = param.Value<string>("BaudRate");
            string dataBit = param.Value<string>("DataBit");
            string checkBit = param.Value<string>("CheckBit");
            string stopBit = param.Value<string>("StopBit");
            string timeout = param.Value<string>("Timeout");
            string interval = param.Value<string>("Interval");

            // 调用数据仓库模块，获取串行端口
            log.Debug("调用数据库模块获取MODBUS串行端口");
            JToken portJToken = null;

            // The stored record is fetched first so that its other fields are sent back intact
            // with the update.
            ServerClient.CreateRequest("/ModBusCOMPort/GetPort", id)
                .Success((portObject) =>
                {
                    log.Debug("数据库模块成功获取MODBUS串行端口");
                    portJToken = portObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    throw new Exception("数据库模块未能成功获取MODBUS串行端口", ex);
                }).Request();

            SqlSession.BeginTransaction();
            try
            {
                // 调用数据仓库模块，更新串行端口
                log.Debug("调用数据库模块修改MODBUS串行端口");
                // Only these six fields are overwritten; every other field of the fetched record
                // is sent back as it was.
                portJToken["BaudRate"] = baudRate;
                portJToken["DataBit"] = dataBit;
                portJToken["CheckBit"] = checkBit;
                portJToken["StopBit"] = stopBit;
                portJToken["Timeout"] = timeout;
                portJToken["Interval"] = interval;

                ServerClient.CreateRequest("/ModBusCOMPort/UpdatePort", portJToken)
                    .Success((_) =>
                    {
                        log.Debug("数据库模块成功修改MODBUS串行端口");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("数据库模块未能成功修改MODBUS串行端口", ex);
                    }).Request();
                // Commit runs only after the update request returns.
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法修改串行端口");
                throw;
            }
            log.Debug("修改完成");
        }

    }

}
