/*
 * Reserves a channel's memory variable and turns it into a global-variable address through four
 * chained requests. First it looks up the data type by name to learn its size. Then it appends a
 * variable of that size to a memory block, asks for that variable's absolute address, and has the
 * global-variable module generate an address object from it. Each request's Success callback
 * stores its answer in a local that the next step reads, so the steps must run in this order. A
 * missing answer at any stage jumps to the end, and the method returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkChannelAMemoryHelper", Type = typeof(IDataLinkChannelAMemoryHelper))]
    public class DataLinkChannelAMemoryHelperImpl : IDataLinkChannelAMemoryHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns the JToken from the last request, or null when an earlier stage produced
        /// nothing. The channel services treat null as failure and otherwise read AddrOffset and
        /// BitOffset from it.
        /// </summary>
        public JToken AddVariable(JToken param)
        {
            log.Debug("添加通道的内存变量...");

            /* 注意顺序，既定义传参规则，也指定调用顺序 */

            JToken addressJToken = null;

            // Expects DataId, MBlockId, StorageArea, DataType and Description on param, which are
            // the keys the channel services build.
            string dataId = param.Value<string>("DataId");
            string mBlockId = param.Value<string>("MBlockId");
            string storageArea = param.Value<string>("StorageArea");
            string dataType = param.Value<string>("DataType");
            string description = param.Value<string>("Description");
            int dataSize = 0;
            log.Debug($"调用服务管理模块获取通道的数据类型");
            JToken dataTypeJToken = null;
            void handleDataType(object dataTypeObject)
            {
                log.Debug($"服务管理模块成功获取通道的数据类型");
                dataTypeJToken = dataTypeObject as JToken;
            }
            void handleDataTypeError(Exception ex)
            {
                log.Error(ex, $"服务管理模块未能成功获取通道的数据类型");
            }
            ServerClient.
                CreateRequest("/TRSM/GetDataTypeByName", dataType).
                Success(handleDataType).
                Error(handleDataTypeError).
                Request();
            // Null here means either the Error callback ran or the Success payload was not a
            // JToken; both end the method with a null result.
            if (dataTypeJToken == null)
            {
                log.Error($"无法获取通道的数据类型[{dataType}]");
                goto addEnd;
            }
            // The Size of the named type becomes the Size of the new variable, so it has to be
            // known before AppendVariable is sent.
            dataSize = dataTypeJToken.Value<int>("Size");

            log.Debug($"调用内存管理模块添加通道的内存变量");
            string mVariableId = null;
            void handleMVariableId(object mVariableIdObject)
            {
                log.Debug($"内存管理模块成功添加通道的内存变量");
                mVariableId = mVariableIdObject as string;
            }
            void handleMVariableIdError(Exception ex)
            {
                log.Error(ex, $"内存管理模块未能成功添加通道的内存变量");
            }
            JToken addParamJToken = new JObject();
            addParamJToken[nameof(IMMMVariableInfo.ParentId)] = mBlockId;
            addParamJToken[nameof(IMMMVariableInfo.DataId)] = dataId;
            addParamJToken[nameof(IMMMVariableInfo.StorageArea)] = storageArea;
            // Every variable created here is tagged with the Channel category.
            addParamJToken[nameof(IMMMVariableInfo.Category)] = "Channel";
            addParamJToken[nameof(IMMMVariableInfo.Size)] = dataSize;
            addParamJToken[nameof(IMMMVariableInfo.Description)] = description;
            ServerClient.
                CreateRequest("/TMMM/AppendVariable", addParamJToken).                
                Success(handleMVariableId).
                Error(handleMVariableIdError).
                Request();
            // Without a variable ID there is nothing to ask an address for.
            if(string.IsNullOrEmpty(mVariableId))
            {
                log.Error($"无法获取新添加的内存变量的ID");
                goto addEnd;
            }

            log.Debug($"调用内存管理模块获取内存变量的绝对地址");
            // Stays 0 if the address request fails; the flag below stops GenerateAddress from
            // running in that case.
            int address = 0;
            bool addressReceived = false;
            void handleGetAbsoluteAddress(object addressObject)
            {
                log.Debug($"内存管理模块成功获取内存变量的绝对地址");
                address = (int)addressObject;
                addressReceived = true;
            }
            void handleGetAbsoluteAddressError(Exception ex)
            {
                log.Error(ex, $"内存管理模块未能成功获取内存变量的绝对地址");
            }
            ServerClient.
                CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId).
                Success(handleGetAbsoluteAddress).
                Error(handleGetAbsoluteAddressError).
                Request();
            // The flag, not the value, tells success apart, so an address of 0 returned by the
            // module still counts as received.
            if (!addressReceived)
            {
                log.Error($"无法获取内存变量的绝对地址");
                goto addEnd;
            }

            log.Debug($"调用全局变量模块获取全局变量的地址");
            void handleGenerateAddress(object addressObject)
            {
                log.Debug($"全局变量模块成功获取全局变量的地址");
                addressJToken = addressObject as JToken;
            }
            void handleGenerateAddressError(Exception ex)
            {
                log.Error(ex, $"全局变量模块未能成功获取全局变量的地址");
            }
            // No check follows this call: if it fails, addressJToken keeps its initial null, and
            // that null is what the method returns.
            ServerClient.
                CreateRequest("/CALVOMEX/GenerateAddress", address).
                Success(handleGenerateAddress).
                Error(handleGenerateAddressError).
                Request();

        // Every exit passes through this label, so the completion message is logged whether or not
        // a step failed.
        addEnd:
            log.Debug($"添加完成");
            return addressJToken;
        }
    }
}
