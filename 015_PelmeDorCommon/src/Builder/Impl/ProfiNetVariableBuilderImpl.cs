/*
 * Resolves PROFINET variables to their addresses. GetVariableList fetches the raw variable rows
 * for a parent key and passes each one through GetVariable. GetVariable copies the row and, unless
 * its DataType is UNKNOWN, makes two chained server requests. The first maps the row's Id to a
 * memory variable that carries StartIndex. The second turns that StartIndex into an address, and
 * its AddrOffset and BitOffset are written onto the copy. A failure anywhere in the chain returns
 * the copy without those two keys.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetVariableBuilder", Type = typeof(IProfiNetVariableBuilder))]
    public class ProfiNetVariableBuilderImpl : IProfiNetVariableBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>获取PROFINET变量列表</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取PROFINET变量列表...");

            JArray variableListJArray = null;
            log.Debug("调用数据库模块获取PROFINET变量列表");
            JArray variableJArray = null;
            ServerClient.CreateRequest("/ProfiNet/GetVariableList", param).Success((variableListObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET变量列表");
                variableJArray = variableListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET变量列表");
            }).Request();
            #region 验证数据
            // Null or empty rows skip the loop, and the method returns null.
            if (variableJArray == null)
                goto End;
            if (variableJArray.Count < 1)
                goto End;
            #endregion
            variableListJArray = new JArray();
            foreach (JToken variableJToken in variableJArray)
            {
                JToken vairableJToken = GetVariable(variableJToken);
                if (vairableJToken == null)
                    continue;
                variableListJArray.Add(vairableJToken);
            }
            End:
            log.Debug("获取完成");

            return variableListJArray != null && variableListJArray.Count > 0 ? variableListJArray : null;
        }

        /// <summary>获取PROFINET变量</summary>
        public JToken GetVariable(JToken param)
        {
            log.Debug("获取PROFINET变量...");

            #region 参数召回
            // The copy is returned on every path, so a variable that could not be resolved still
            // appears in the list, just without offsets.
            JToken variableJToken = param.DeepClone();
            #endregion
            #region 逻辑处理<仅处理已经配置数据的参数>
            string variableDataType = param.Value<string>("DataType");
            // The comparison is exact and case-sensitive. Any other value, including a missing
            // DataType, goes on to the lookups.
            if (variableDataType == "UNKNOWN")
                goto End;
            string dataId = param.Value<string>("Id");
            #region 调用内存管理模块获取PROFINET变量的内存变量
            log.Debug("调用内存管理模块获取PROFINET变量的内存变量");
            JToken mVariableJToken = null;
            // The row's Id is the key into the memory manager. The reply must be a JToken, or the
            // lookup counts as failed.
            ServerClient.CreateRequest("/TMMM/GetVariableByDataId", dataId).Success((mVariableObject) =>
            {
                log.Debug("内存管理模块成功获取PROFINET变量的内存变量");
                mVariableJToken = mVariableObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功获取PROFINET变量的内存变量");
            }).Request();
            if (mVariableJToken == null)
            {
                log.Error("无法获取PROFINET变量的内存变量");
                goto End;
            }
            // StartIndex from the memory variable is the only input to the address request below.
            int startIndex = mVariableJToken.Value<int>("StartIndex");
            #endregion
            #region 调用全局变量管理模块获取PROFINET变量的地址
            log.Debug("调用全局变量管理模块获取PROFINET变量的地址");
            JToken addressJToken = null;
            // This request is sent the integer itself, not a string key like the other two
            // requests in this file.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", startIndex).Success((addressObject) =>
            {
                log.Debug("全局变量管理模块成功获取PROFINET变量的地址");
                addressJToken = addressObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "全局变量管理模块未能成功获取PROFINET变量的地址");
            }).Request();
            if (addressJToken == null)
            {
                log.Error("无法获取PROFINET变量的地址");
                goto End;
            }
            int addrOffset = addressJToken.Value<int>("AddrOffset");
            int bitOffset = addressJToken.Value<int>("BitOffset");
            // Both offsets are written only after both requests succeed, so a copy never carries
            // one offset without the other.
            variableJToken["AddrOffset"] = addrOffset;
            variableJToken["BitOffset"] = bitOffset;
            #endregion
            #endregion
            End:
            log.Debug("获取完成");

            return variableJToken;
        }
    }
}
