/*
 * Groups ModBus variable lists into storage areas keyed by function code. ToAreaList takes blocks
 * that each hold a function Code, a base AddrOffset and a VariableList, and folds codes 5 and 15
 * into "5/15" and 6 and 16 into "6/16". It looks up each area's StorageArea through the function
 * code service and rewrites every variable's offsets as absolute ones. SortVariableList regroups
 * already-split variables by the ModBusStorageArea key that ToAreaList writes on them and orders
 * each group by AddrOffset. Both methods change the variable objects they receive.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus设备助手实现类
    /// </summary>
    [AppService(Names = new string[] { "ModBusDeviceHelper" }, Types = new Type[] { typeof(IModBusDeviceHelper) })]
    public class ModBusDeviceHelperImpl : IModBusDeviceHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        // When true, SortVariableList refreshes each variable's StorageArea from the function code
        // service before grouping.
        [AppResource("UseStorageArea")]
        public Boolean UseStorageArea;
        [AppResource("ModBusFunctionCodeConfigService")]
        public IModBusFunctionCodeConfigService FunctionCodeService;

        /// <summary>
        /// 变量列表转区域列表
        /// </summary>
        /// <param name="param">变量列表</param>
        /// <returns>区域列表</returns>
        public JArray ToAreaList(JArray param)
        {
            Dictionary<string, JToken> map = new Dictionary<string, JToken>();
            foreach (JToken jToken in param)
            {
                string code = jToken.Value<string>("Code");
                // Codes 5 and 15, and likewise 6 and 16, share one area, so their variables land
                // in a single list under one function code lookup of the combined sign.
                if(code == "5" || code == "15")
                {
                    code = "5/15";
                }
                else if(code == "6" || code == "16")
                {
                    code = "6/16";
                }
                JArray variableList = jToken["VariableList"] as JArray;
                if (variableList != null && variableList.Count > 0)
                {
                    int addrOffset = jToken.Value<int>("AddrOffset");
                    JToken arealJToken = null;
                    map.TryGetValue(code, out arealJToken);
                    // The function code is looked up once per area, on that area's first non-empty
                    // block; a null lookup result makes the next line throw
                    // NullReferenceException.
                    if (arealJToken == null)
                    {
                        JToken functionCodeJToken = this.FunctionCodeService.GetCodeBySign(code);
                        string storageArea = functionCodeJToken.Value<string>("StorageArea");
                        arealJToken = new JObject();
                        arealJToken["Name"] = code;
                        arealJToken["StorageArea"] = storageArea;
                        map.Add(code, arealJToken);
                    }
                    JArray arealVariableList = arealJToken["VariableList"] as JArray;
                    if (arealVariableList == null)
                    {
                        arealVariableList = new JArray();
                        arealJToken["VariableList"] = arealVariableList;
                    }
                    foreach(JToken variableJToken in variableList)
                    {
                        string storageArea = arealJToken.Value<string>("StorageArea");
                        string dataType = variableJToken.Value<string>("DataType");
                        int varAddrOffset = variableJToken.Value<int>("AddrOffset");
                        int varBitOffset = variableJToken.Value<int>("BitOffset");
                        // BOOL offsets become bit numbers: with block AddrOffset 100, variable
                        // AddrOffset 2 and BitOffset 5, the result is 100 + 16 + 5 = 121, with
                        // BitOffset 0.
                        if (dataType == "BOOL") // 位操作
                        {
                            varAddrOffset = addrOffset + (varAddrOffset * 8) + varBitOffset;
                            varBitOffset = 0;
                        }
                        else // 字操作
                        {
                            // Other types halve the variable offset with integer division, so
                            // AddrOffset 6 or 7 in a block at 100 both give 103; BitOffset is
                            // kept.
                            varAddrOffset = addrOffset + (varAddrOffset / 2);
                        }
                        // The grouping key is stored on the variable so that SortVariableList can
                        // regroup by it later.
                        variableJToken["ModBusStorageArea"] = code;
                        variableJToken["StorageArea"] = storageArea;
                        variableJToken["AddrOffset"] = varAddrOffset;
                        variableJToken["BitOffset"] = varBitOffset;
                        arealVariableList.Add(variableJToken);
                    }
                }
            }
            JArray result = new JArray();
            // The result has one area per distinct code, each with Name, StorageArea and its
            // collected VariableList. Blocks with an empty or missing VariableList add nothing.
            foreach(string key in map.Keys)
            {
                JToken value = map[key];
                result.Add(value);
            }
            return result;
        }
        /// <summary>
        /// 根据地址偏移量排序 [分离后变量]
        /// </summary>
        /// <param name="param">变量列表</param>
        /// <returns>排序后列表</returns>
        public JArray SortVariableList(JArray param)
        {
            Dictionary<string, JToken> map = new Dictionary<string, JToken>();
            foreach(JToken varJToken in param)
            {
                // Each variable must carry ModBusStorageArea; a null key makes the Dictionary
                // calls below throw ArgumentNullException.
                string area = varJToken.Value<string>("ModBusStorageArea");
                // With storage areas a variable's memory lies in its function code's storage area, as ToAreaList gives it.
                if (UseStorageArea)
                {
                    varJToken["StorageArea"] = FunctionCodeService.GetCodeBySign(area).Value<string>("StorageArea");
                }
                JToken areaJToken = null;
                map.TryGetValue(area, out areaJToken);
                if(areaJToken == null)
                {
                    // Unlike the areas from ToAreaList, these area objects hold only Name and
                    // VariableList, and StorageArea stays on each variable.
                    areaJToken = new JObject();
                    areaJToken["Name"] = area;
                    map.Add(area, areaJToken);
                }
                JArray varList = areaJToken["VariableList"] as JArray;
                if(varList == null)
                {
                    varList = new JArray();
                    areaJToken["VariableList"] = varList;
                }
                varList.Add(varJToken);
            }
            foreach(string area in map.Keys)
            {
                JToken areaJToken = map[area];
                JArray varList = areaJToken["VariableList"] as JArray;
                if (varList != null && varList.Count > 0)
                {
                    List<JToken> sortList = new List<JToken>();
                    sortList.AddRange(varList);
                    // 根据地址偏移量排序(升序)
                    sortList.Sort(new Comparison<JToken>((JToken v1, JToken v2) => {
                        int addrOffset1 = v1.Value<int>("AddrOffset");
                        int addrOffset2 = v2.Value<int>("AddrOffset");
                        if(addrOffset1 > addrOffset2)
                        {
                            return 1;
                        }
                        else if(addrOffset1 == addrOffset2)
                        {
                            return 0;
                        }
                        else
                        {
                            return -1;
                        }
                    }));
                    // The sorted list is built into a new JArray that replaces the area's old one.
                    varList = JArray.FromObject(sortList);
                    areaJToken["VariableList"] = varList;
                }
            }
            JArray result = new JArray();
            foreach (string area in map.Keys)
            {
                JToken areaJToken = map[area];
                result.Add(areaJToken);
            }
            return result;
        }
    }
}
