/*
 * Adds, updates and deletes slave devices of any supported type. For adds and updates it
 * dispatches on the DeviceType value to the CI510 or ModBus device service, and for deletes it
 * calls the data-link slave service. AddDeviceByName first fetches a device template from the
 * hardware module by type name, copies it, sets ParentId and hands it to AddDevice. Each write
 * runs in its own transaction on the shared SqlSession. Only UpdateDevice rethrows after a
 * rollback; AddDevice and DeleteDevice log the error and return normally.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Web;
using PelmeDor.P500.Slave.ModBus.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 从站设备（BusinessService）
    /// </summary>
    [AppService(Names = new string[] { "SlaveDeviceBusinessService" },
        Types = new Type[] { typeof(ISlaveDeviceBusinessService) })]
    public class SlaveDeviceBusinessServiceImpl : ISlaveDeviceBusinessService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 资源：事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = default;

        /// <summary>
        /// 资源：SqlSession
        /// <para>为了公用同一个SqlSession，依赖倒置，由上级模块指定该模块依赖的SqlSession对象</para>
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession = default;

        /// <summary>
        /// 资源：从站设备服务
        /// </summary>
        [AppResource("CI510SlaveDeviceService")]
        public ICI510SlaveDeviceService CI510Service = default;

        /// <summary>
        /// 资源：从站设备服务
        /// </summary>
        [AppResource("ModBusSlaveDeviceService")]
        public IModBusSlaveDeviceService ModBusService = default;

        /// <summary>
        /// 资源：数据链路：从站设备服务
        /// </summary>
        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService SlaveService = default;


        #region 添加从站设备

        /// <summary>
        /// 添加从站设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public string AddDeviceByName(JToken param)
        {
            log.Debug("添加从站设备...");
            string id = null;

            string parentId = param.Value<string>("ParentId");
            string deviceTypeName = param.Value<string>("DeviceTypeName");

            log.Debug("调用硬件模块获取从站设备");
            JToken deviceJToken = null;
            // The template is fetched outside any transaction, and an Error callback throws
            // instead of logging. deviceJToken stays null unless the Success callback has stored a
            // JToken by the time Request() returns.
            ServerClient.CreateRequest("/Hardware/Slave/GetDeviceByName", deviceTypeName)
                .Success((object deviceObject) =>
                {
                    log.Debug("硬件模块成功获取从站设备");
                    //参数赋值
                    deviceJToken = deviceObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    throw new Exception("硬件模块未能成功获取从站设备", ex);
                })
                .Request();
            // With no template, nothing is added and null is returned.
            if (deviceJToken != null)
            {
                JToken addDeviceParam = new JObject();
                // Writing ParentId into the copy leaves the fetched template unchanged.
                addDeviceParam = deviceJToken.DeepClone();
                addDeviceParam["ParentId"] = parentId;

                //添加从站设备
                id = AddDevice(addDeviceParam);
            }

            log.Debug("添加完成");

            return id;
        }

        /// <summary>
        /// 添加从站设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public string AddDevice(JToken param)
        {
            log.Debug("添加从站设备...");
            string id = null;

            string parentId = param.Value<string>("ParentId");
            string deviceType = param.Value<string>("DeviceType");

            // The device services get two arguments: this new object holding only ParentId, and
            // the full input with the device data.
            JToken addDeviceParam = new JObject();
            addDeviceParam["ParentId"] = parentId;


            //事务
            SqlSession.BeginTransaction();
            try
            {
                //调用具体从站设备模块添加从站设备 
                if (deviceType == SlaveDeviceTypeEnum.CI510)
                {
                    id = CI510Service.AddDevice(addDeviceParam, param);
                }
                else if (deviceType == SlaveDeviceTypeEnum.ModBus)
                {
                    id = ModBusService.AddDevice(addDeviceParam, param);
                }
                else
                {
                    // An unrecognised type is only logged: the empty transaction is still
                    // committed, and AddDevice returns null.
                    log.Error("无法识别的设备类型：" + deviceType);
                }

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                // The exception is not rethrown. The caller only sees id, which is null when the
                // device service threw before returning.
                log.Error(e, "无法添加从站设备");
            }

            log.Debug("添加完成");

            return id;
        }

        #endregion


        #region 修改从站设备

        /// <summary>
        /// 修改从站设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改从站设备...");

            //事务
            SqlSession.BeginTransaction();
            try
            {
                //调用具体从站设备模块修改从站设备 
                string deviceType = param.Value<string>("DeviceType");
                // DeviceType is read inside the try, so a failure while reading it is also rolled
                // back and rethrown.
                if (deviceType == SlaveDeviceTypeEnum.CI510)
                {
                    CI510Service.UpdateDevice(param);
                }
                else if (deviceType == SlaveDeviceTypeEnum.ModBus)
                {
                    ModBusService.UpdateDevice(param);
                }
                else
                {
                    // As in AddDevice, an unknown type commits an empty transaction without
                    // raising an error.
                    log.Error("无法识别的设备类型：" + deviceType);
                }


                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                log.Error(e, "无法修改从站设备");
                // Unlike the add and delete paths, update failures reach the caller after the
                // rollback.
                throw;
            }

            log.Debug("修改完成");
        }

        #endregion


        #region 删除从站设备

        /// <summary>
        /// 删除从站设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除从站设备...");

            //事务
            SqlSession.BeginTransaction();
            try
            {
                //调用链路服务删除从站设备 
                SlaveService.DeleteDevice(param);

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                // Delete failures are only logged, and DeleteDevice returns normally.
                log.Error(e, "无法删除从站设备");
            }

            log.Debug("删除完成");
        }

        #endregion



    }
}
