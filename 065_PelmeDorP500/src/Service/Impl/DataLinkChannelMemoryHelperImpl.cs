/*
 * Reserves a channel's memory variable through four chained requests on the event server client
 * and returns the address object built for it. The data type name is resolved to a byte size. A
 * variable of that size is appended in the Channel category, its absolute address is looked up,
 * and that address is turned into an address JSON object. Each step feeds the next: the size comes
 * from the type record, the address lookup needs the new variable ID, and the address object needs
 * the absolute address. Any failed step jumps to _end, and the method returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P500.Service;
namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 服务引导实现类
    /// </summary>
    [AppServiceAttribute(Name = "DataLinkChannelMemoryHelper", Type = typeof(IDataLinkChannelMemoryHelper))]
    public class DataLinkChannelMemoryHelperImpl : IDataLinkChannelMemoryHelper
    {
        #region 私有的字段
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region 公开的字段
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResourceAttribute]
        public IEventServerClient ServerClient;
        #endregion
        #region 公开的方法
        /// <summary>
        /// 添加通道的内存变量
        /// </summary>
        /// <param name="param">请求Json对象参数</param>
        /// <returns>新添加的内存变量的地址Json对象</returns>
        public JToken AddVariable(JToken param)
        {
            log.Debug("添加通道的内存变量...");
            //解析添加通道的内存变量参数
            JToken addressJToken = null;//内存变量的地址的Json对象
            // All five fields are read as strings. A missing key gives null, which is passed
            // unchanged into the requests below.
            string DataId = param.Value<string>("DataId");
            string ParentId = param.Value<string>("ParentId");
            string StorageArea = param.Value<string>("StorageArea");
            string DataType = param.Value<string>("DataType");
            string Description = param.Value<string>("Description");
            int Size = 0;//内存变量的字节大小
            //通知服务管理模块获取数据类型
            log.Debug("调用服务管理模块获取通道的数据类型");
            JToken dataTypeJToken = null;
            // Success stores the reply in the captured local and Error only logs, so the null
            // check after Request() is what tells the two outcomes apart. A reply that is not a
            // JToken also leaves the local null.
            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", DataType).
                Success(delegate (object dataTypeObject)
                {
                    log.Debug("服务管理模块成功获取通道的数据类型");
                    dataTypeJToken = dataTypeObject as JToken;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "服务管理模块未能成功获取通道的数据类型");
                }).Request();
            if (dataTypeJToken == null)
            {
                log.Error("无法获取通道的数据类型[{0}]", DataType);
                goto _end;
            }
            // The Size from the data type record becomes the byte size of the variable appended
            // below.
            Size = dataTypeJToken.Value<int>("Size");
            //添加内存变量
            log.Debug("调用内存管理模块添加通道的内存变量");
            string mVariableId = null;
            JToken AppendVariableParams = new JObject();
            AppendVariableParams["ParentId"] = ParentId;
            AppendVariableParams["DataId"] = DataId;
            AppendVariableParams["StorageArea"] = StorageArea;
            // Category is fixed to Channel for every variable appended here, whatever the caller
            // sends.
            AppendVariableParams["Category"] = "Channel";
            AppendVariableParams["Size"] = Size;
            AppendVariableParams["Description"] = Description;
            ServerClient.CreateRequest("/TMMM/AppendVariable", AppendVariableParams).
                Success(delegate (object mVariableIdObject)
                {
                    log.Debug("内存管理模块成功添加通道的内存变量");
                    mVariableId = mVariableIdObject as string;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "内存管理模块未能成功添加通道的内存变量");
                }).Request();
            // An empty ID counts as no reply, because the ID is the only key for the address
            // lookup that follows.
            if (string.IsNullOrEmpty(mVariableId))
            {
                log.Error("无法获取新添加的内存变量的ID");
                goto _end;
            }
            //通知内存管理模块获取内存变量的绝对地址
            log.Debug("调用内存管理模块获取内存变量的绝对地址");
            // Address stays 0 if this request fails, so the failure is tracked and stops the
            // reservation before an address object is built.
            int address = 0;//在内存中的绝对地址
            bool addressFound = false;
            ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId).
                Success(delegate (object addressObject)
                {
                    log.Debug("内存管理模块成功获取内存变量的绝对地址");
                    // The reply is cast directly to int, so only a boxed int reply reaches the
                    // line that sets addressFound.
                    address = (int)addressObject;
                    addressFound = true;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "内存管理模块未能成功获取内存变量的绝对地址");
                }).Request();
            if (!addressFound)
            {
                log.Error("无法获取内存变量的绝对地址");
                goto _end;
            }
            //调用全局变量管理器服务器通过地址生成地址Json对象
            log.Debug("调用全局变量模块获取全局变量的地址");
            // No check follows this last step. A failed request or a non-JToken reply leaves
            // addressJToken null, which falls through to _end and the return.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address).
                Success(delegate (object addressObject)
                {
                    log.Debug("全局变量模块成功获取全局变量的地址");
                    addressJToken = addressObject as JToken;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "全局变量模块未能成功获取全局变量的地址");
                }).Request();
        _end:
            log.Debug("添加完成");
            // Null means a step before or while the address was built failed.
            return addressJToken;
        }
        #endregion
    }
}
