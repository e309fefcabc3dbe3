/*
 * Splits a flat bit number into a byte offset and a bit offset, and builds an address string such
 * as %I2.3 from a JSON description of storage area, data type and offsets. GenerateAddress is
 * plain arithmetic. JoinAddress hands its input to JoinAddressCore, which checks the input and
 * picks a storage letter. It then asks the event server at /TRSM/GetDataTypeByName for the data
 * type's size prefix and appends the optional area digit, the byte offset and, for BOOL only, the
 * bit offset. Invalid input, an unknown area, simulation mode on an M area, or a failed lookup all
 * give null instead of an address.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "CALVOMEXGlobalAddressConfigService", Type = typeof(ITGVMGlobalAddressConfigService))]
    public class CALVOMEXGlobalAddressConfigServiceImpl : ITGVMGlobalAddressConfigService
    {
        /// <summary>
        /// Event server client, used only to look up data type details while joining an address.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource(Name = "IsSimulation")]
        public bool IsSimulation;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Divides by 8, so 19 gives AddrOffset 2 and BitOffset 3 (19 - 2*8). Integer division
        /// truncates toward zero, so -3 gives AddrOffset 0 and BitOffset -3.
        /// </summary>
        public JToken GenerateAddress(int param)
        {
            log.Debug("生成地址...");
            JToken returnJToken = new JObject();

            // 先计算地址位移量
            int addrOffset = param / 8;
            // 把地址乘进去
            int imsyAddr = addrOffset * 8;
            // 再和输入地址求差
            int bitOffset = param - imsyAddr;

            returnJToken["AddrOffset"] = addrOffset;
            returnJToken["BitOffset"] = bitOffset;

            log.Debug("生成完成");
            return returnJToken;
        }

        public string JoinAddress(JToken param)
        {
            log.Debug("拼接地址...");

            // 声明返回的字符串
            string address = this.JoinAddressCore(param);

            log.Debug("拼接完成");
            return address;
        }

        private string JoinAddressCore(JToken param)
        {
            string address = null;

            if (param == null) return address;

            string storageArea = param.Value<string>("StorageArea");
            if (string.IsNullOrEmpty(storageArea)) return address;
            // An area of None means the item has no address, so null is returned before any
            // offsets are read.
            if (storageArea == CALVOMEXStorageAreaEnum.None) return address;

            // 声明地址及位偏移量
            int addrOffset = 0, bitOffset = 0;

            // 获取数据地址偏移量
            var addrOffsetValue = param["AddrOffset"] as JValue;
            // A missing or non-scalar AddrOffset leaves 0. Text that cannot convert to int throws
            // from Value<int>, and nothing in this method catches it.
            if (addrOffsetValue != null)
            {
                // 获取数据值
                addrOffset = addrOffsetValue.Value<int>();
            }

            // 获取位偏移量
            var bitOffsetValue = param["BitOffset"] as JValue;
            if (bitOffsetValue != null)
            {
                // 获取数据值
                bitOffset = bitOffsetValue.Value<int>();
            }

            // 声明拼接用变量
            StringBuilder stringBuilder = new StringBuilder("%");

            // 首选拼接存储区类型
            if (storageArea == CALVOMEXStorageAreaEnum.M3)
            {
                // In simulation the M3 area stops here, before the data type lookup is made.
                if (IsSimulation) return address;
                stringBuilder.Append("M");
            }
            else if (storageArea == CALVOMEXStorageAreaEnum.M2)
            {
                if (IsSimulation) return address;
                stringBuilder.Append("M");
            }
            else if (storageArea == CALVOMEXStorageAreaEnum.I)
            {
                stringBuilder.Append("I");
            }
            else if (storageArea == CALVOMEXStorageAreaEnum.Q)
            {
                stringBuilder.Append("Q");
            }
            else
            {
                return address;
            }

            // 获取数据类型
            string dataType = param.Value<string>("DataType");
            if (string.IsNullOrEmpty(dataType))
            {
                log.Error("无法获取数据类型");
                return address;
            }

            // 获取数据类型信息
            log.Debug("调用资源服务模块获取数据类型");
            JToken dataTypeJToken = null;
            // The callbacks only write the local dataTypeJToken, which is read as soon as
            // Request() returns. A result counts only if the Success callback has run by that
            // point.
            this.ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType)
                .Success(delegate (object dataTypeObject) {
                    log.Debug("资源服务模块成功获取数据类型");
                    dataTypeJToken = dataTypeObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "资源服务模块未能成功获取数据类型");
                })
                .Request();

            // This null covers three cases: the Error callback ran, the server returned something
            // that is not a JToken, or Success has not run.
            if (dataTypeJToken == null)
            {
                log.Error("无法获取数据类型[{0}]", dataType);
                return address;
            }

            // 拼接数据类型
            string sizePrefix = dataTypeJToken.Value<string>("SizePrefix");
            if (!string.IsNullOrEmpty(sizePrefix))
            {
                stringBuilder.Append(sizePrefix);
            }

            // 拼接路径信息
            if (storageArea == CALVOMEXStorageAreaEnum.M3)
            {
                // The M-area digit goes after the size prefix and before the byte offset, so it
                // reads as part of the path.
                stringBuilder.Append("3.");
            }
            else if (storageArea == CALVOMEXStorageAreaEnum.M2)
            {
                stringBuilder.Append("2.");
            }

            // 拼接地址偏移
            stringBuilder.Append(addrOffset.ToString());

            // 如果是BOOL
            if (dataType == "BOOL")
            {
                // 拼接位偏移
                stringBuilder.Append(".");
                // The match on "BOOL" is exact and case-sensitive. For every other type BitOffset
                // is read but never appended.
                stringBuilder.Append(bitOffset.ToString());
            }

            // 返回结果
            address = stringBuilder.ToString();

            return address;
        }
    }
}
