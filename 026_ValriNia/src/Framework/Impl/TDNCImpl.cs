/*
 * Holds device nodes (ITDN) in a three-level index, ProductFamily to DeviceType to Id, taking all
 * three keys from the JSON record in each node's Tag. AddTDN inserts nodes, and GetTDN looks one
 * up by the three keys. Filter returns deep copies of the Tag records for every node whose family
 * and type appear in a {"DeviceTypeList": [...]} request, the same shape that TDDFManagerImpl's
 * Filter getter produces. Clear and Dispose both dispose every node, catching and logging
 * exceptions per node. Clear keeps the family and type levels, while Dispose empties and drops the
 * whole index.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 设备节点管理类的实现类
    /// </summary>
    public class TDNCImpl : ITDNC, IDisposable
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 产品族设备结构数据
        /// 格式:
        /// {"产品族": {"设备类型": {"设备ID": 设备对象}}}
        /// </summary>
        private Dictionary<string, object> __ProductFamilyDictionary = new Dictionary<string, object>();

        /// <summary>
        /// 添加设备节点
        /// </summary>
        /// <param name="param">需要添加的设备节点</param>
        public void AddTDN(ITDN param)
        {
            // A null node, a Tag that is not a JToken, or a Tag missing ProductFamily, DeviceType
            // or Id is rejected with a log entry, and nothing is stored.
            if (param == null)
            {
                log.Error("无法获取需要添加的设备节点");
                return;
            }

            JToken tmp_TDD = param.Tag as JToken;
            if (tmp_TDD == null)
            {
                log.Error("无法获取设备节点的设备数据");
                return;
            }

            string tmp_ProductFamily = tmp_TDD.Value<string>("ProductFamily");
            if (string.IsNullOrEmpty(tmp_ProductFamily))
            {
                log.Error("无法获取设备节点的产品族: TDN: " + tmp_TDD.ToString());
                return;
            }

            string tmp_DeviceType = tmp_TDD.Value<string>("DeviceType");
            if (string.IsNullOrEmpty(tmp_DeviceType))
            {
                log.Error("无法获取设备节点的设备类型: TDN: " + tmp_TDD.ToString());
                return;
            }

            string tmp_Id = tmp_TDD.Value<string>("Id");
            if (string.IsNullOrEmpty(tmp_Id))
            {
                log.Error("无法获取设备节点的设备ID: TDN: " + tmp_TDD.ToString());
                return;
            }

            Dictionary<string, object> tmp_DeviceTypeDictionary = null;

            // Get-or-create for the family level: an existing family's dictionary is reused,
            // otherwise a new one is added. The next block does the same for the type level.
            do
            {
                if (__ProductFamilyDictionary.ContainsKey(tmp_ProductFamily))
                {
                    tmp_DeviceTypeDictionary = __ProductFamilyDictionary[tmp_ProductFamily] as Dictionary<string, object>;
                    break;
                }

                tmp_DeviceTypeDictionary = new Dictionary<string, object>();
                __ProductFamilyDictionary.Add(tmp_ProductFamily, tmp_DeviceTypeDictionary);
            } while (false);

            Dictionary<string, ITDN> tmp_Dictionary = null;

            do
            {
                if (tmp_DeviceTypeDictionary.ContainsKey(tmp_DeviceType))
                {
                    tmp_Dictionary = tmp_DeviceTypeDictionary[tmp_DeviceType] as Dictionary<string, ITDN>;
                    break;
                }

                tmp_Dictionary = new Dictionary<string, ITDN>();
                tmp_DeviceTypeDictionary.Add(tmp_DeviceType, tmp_Dictionary);
            } while (false);

            // Dictionary.Add throws ArgumentException if a node with the same Id is already stored
            // under this family and type, so the same Id must not be added twice there. The node
            // itself is stored, not a copy, so later changes to its Tag show up in Filter results.
            tmp_Dictionary.Add(tmp_Id, param);
        }

        /// <summary>
        /// 过滤设备列表
        /// </summary>
        /// <param name="param">设备过滤器参数</param>
        /// <returns>设备数据</returns>
        public JArray Filter(JToken param)
        {
            // Returns deep copies of the Tag records of all stored nodes whose ProductFamily and
            // DeviceType are listed in param's DeviceTypeList. Returns null if param is null, the
            // list is missing or empty, or nothing matches.
            JArray result = null;

            do
            {
                if (param == null)
                {
                    log.Error("无法获取过滤设备数据的参数");
                    break;
                }

                JArray tmp_DeviceTypeList = param["DeviceTypeList"] as JArray;
                if (tmp_DeviceTypeList == null)
                {
                    break;
                }

                if (tmp_DeviceTypeList.Count < 1)
                {
                    break;
                }

                // First groups the requested types by family. Example: [{A, x}, {A, y}, {B, z}]
                // becomes {A: [x, y], B: [z]}. A pair listed twice appears twice in its list, and
                // its devices are then copied into the result twice.
                Dictionary<string, List<string>> tmp_Dictionary = new Dictionary<string, List<string>>();

                foreach (JToken tmp_TDT in tmp_DeviceTypeList)
                {
                    string tmp_ProductFamily = tmp_TDT.Value<string>("ProductFamily");
                    string tmp_DeviceType = tmp_TDT.Value<string>("DeviceType");
                    List<string> tmp_DeviceTypeList2 = null;

                    if (tmp_Dictionary.ContainsKey(tmp_ProductFamily))
                    {
                        tmp_DeviceTypeList2 = tmp_Dictionary[tmp_ProductFamily];
                    }
                    else
                    {
                        tmp_DeviceTypeList2 = new List<string>();
                        tmp_Dictionary.Add(tmp_ProductFamily, tmp_DeviceTypeList2);
                    }

                    tmp_DeviceTypeList2.Add(tmp_DeviceType);
                }

                if (tmp_Dictionary.Count < 1)
                {
                    break;
                }

                result = new JArray();

                foreach (string tmpp_ProductFamily in tmp_Dictionary.Keys)
                {
                    // Requested families or types that have no stored nodes are skipped without
                    // logging.
                    if (__ProductFamilyDictionary.ContainsKey(tmpp_ProductFamily))
                    {
                        Dictionary<string, object> tmp_DeviceTypeDictionary = __ProductFamilyDictionary[tmpp_ProductFamily] as Dictionary<string, object>;
                        List<string> tmp_DeviceTypeList2 = tmp_Dictionary[tmpp_ProductFamily];

                        foreach (string tmpp_DeviceType in tmp_DeviceTypeList2)
                        {
                            if (tmp_DeviceTypeDictionary.ContainsKey(tmpp_DeviceType))
                            {
                                Dictionary<string, ITDN> tmp_DeviceDictionary = tmp_DeviceTypeDictionary[tmpp_DeviceType] as Dictionary<string, ITDN>;

                                if (tmp_DeviceDictionary.Count > 0)
                                {
                                    foreach (string tmp_Id in tmp_DeviceDictionary.Keys)
                                    {
                                        ITDN tmp_TDN = tmp_DeviceDictionary[tmp_Id];
                                        // Nodes whose Tag is not a JToken are left out of the
                                        // result.
                                        JToken tmp_TDD = tmp_TDN.Tag as JToken;

                                        if (tmp_TDD == null)
                                        {
                                            continue;
                                        }

                                        // DeepClone keeps callers from changing the Tag records
                                        // held by the nodes.
                                        JToken tmp_ResultTDD = tmp_TDD.DeepClone();
                                        result.Add(tmp_ResultTDD);
                                    }
                                }
                            }
                        }
                    }
                }
            } while (false);

            // An empty array is turned into null, so callers see null both for bad input and for
            // no matches.
            if (result != null)
            {
                if (result.Count > 0)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取设备节点
        /// </summary>
        /// <param name="param">获取设备节点的参数</param>
        /// <returns>设备节点</returns>
        public ITDN GetTDN(JToken param)
        {
            // Walks family, type and Id in turn and returns the stored node itself; each missing
            // level is logged and yields null. The request key is DeviceId, while AddTDN reads the
            // Id from the Tag's Id field.
            ITDN result = null;

            do
            {
                if (param == null)
                {
                    log.Error("无法获取获取设备节点的参数");
                    break;
                }

                string tmp_ProductFamily = param.Value<string>("ProductFamily");
                if (string.IsNullOrEmpty(tmp_ProductFamily))
                {
                    log.Error("无法获取产品族参数: GetTDNParam: " + param.ToString());
                    break;
                }

                string tmp_DeviceType = param.Value<string>("DeviceType");
                if (string.IsNullOrEmpty(tmp_DeviceType))
                {
                    log.Error("无法获取设备类型参数: GetTDNParam: " + param.ToString());
                    break;
                }

                string tmp_DeviceId = param.Value<string>("DeviceId");
                if (string.IsNullOrEmpty(tmp_DeviceId))
                {
                    log.Error("无法获取需要获取的设备节点的设备ID: GetTDNParam:" + param.ToString());
                    break;
                }

                // After Dispose the index is null, so lookups log and return null here.
                if (__ProductFamilyDictionary == null)
                {
                    log.Error("对象已被释放");
                    break;
                }

                Dictionary<string, object> tmp_DeviceTypeDictionary = null;

                if (__ProductFamilyDictionary.ContainsKey(tmp_ProductFamily))
                {
                    tmp_DeviceTypeDictionary = __ProductFamilyDictionary[tmp_ProductFamily] as Dictionary<string, object>;
                }
                else
                {
                    log.Error(new StringBuilder("无法获取指定产品族的设备类型列表: ProductFamily: ").Append(tmp_ProductFamily));
                    break;
                }

                if (tmp_DeviceTypeDictionary.Count < 1)
                {
                    log.Error(new StringBuilder("指定产品族的设备类型列表为空: ProductFamily: ").Append(tmp_ProductFamily));
                    break;
                }

                Dictionary<string, ITDN> tmp_DeviceDictionary = null;

                if (tmp_DeviceTypeDictionary.ContainsKey(tmp_DeviceType))
                {
                    tmp_DeviceDictionary = tmp_DeviceTypeDictionary[tmp_DeviceType] as Dictionary<string, ITDN>;
                }
                else
                {
                    log.Error(new StringBuilder("无法获取指定设备类型的设备ID列表: {ProductFamily: [").Append(tmp_ProductFamily).Append("], DeviceType: [").Append(tmp_DeviceType).Append("]}"));
                    break;
                }

                if (tmp_DeviceDictionary.Count < 1)
                {
                    log.Error(new StringBuilder("指定设备类型的设备ID列表为空: {ProductFamily: [").Append(tmp_ProductFamily).Append("], DeviceType: [").Append(tmp_DeviceType).Append("]}"));
                    break;
                }

                if (tmp_DeviceDictionary.ContainsKey(tmp_DeviceId))
                {
                    result = tmp_DeviceDictionary[tmp_DeviceId];
                }
                else
                {
                    log.Error(new StringBuilder("指定设备ID的设备节点不存在: {ProductFamily: [").Append(tmp_ProductFamily).Append("], DeviceType: [").Append(tmp_DeviceType).Append("], DeviceId: [").Append(tmp_DeviceId).Append("]}"));
                }
            } while (false);

            return result;
        }

        /// <summary>
        /// 清空设备节点
        /// </summary>
        public void Clear()
        {
            // Disposes every stored node and empties each Id dictionary, but the family and type
            // dictionaries stay. GetTDN afterwards therefore reports an empty device list rather
            // than a missing type. An exception from one node's Dispose is logged with its runtime
            // type name and does not stop the rest.
            foreach (string tmp_ProductFamily in __ProductFamilyDictionary.Keys)
            {
                Dictionary<string, object> tmp_DeviceTypeDictionary = __ProductFamilyDictionary[tmp_ProductFamily] as Dictionary<string, object>;

                foreach (string tmp_DeviceType in tmp_DeviceTypeDictionary.Keys)
                {
                    Dictionary<string, ITDN> tmp_DeviceDictionary = tmp_DeviceTypeDictionary[tmp_DeviceType] as Dictionary< string, ITDN>;

                    foreach (string tmp_Id in tmp_DeviceDictionary.Keys)
                    {
                        ITDN tmp_TDN = tmp_DeviceDictionary[tmp_Id];

                        try
                        {
                            tmp_TDN.Dispose();
                        }
                        catch (Exception e)
                        {
                            Type tmp_Type = tmp_TDN.GetType();
                            string tmp_Name = tmp_Type.FullName;

                            log.Error(e, new StringBuilder("销毁设备节点时发生错误: ITDN: ").Append(tmp_Name).ToString());
                        }
                    }

                    // The Id dictionary is cleared only after the loop over its Keys has finished,
                    // since changing a Dictionary while enumerating it throws.
                    tmp_DeviceDictionary.Clear();
                }
            }
        }

        /// <summary>
        /// 销毁对象
        /// </summary>
        public void Dispose()
        {
            // Does the same per-node disposal as Clear, then also clears the type and family
            // levels and sets the index to null. A second call finds null and does nothing.
            if (__ProductFamilyDictionary != null)
            {
                foreach (string tmp_ProductFamily in __ProductFamilyDictionary.Keys)
                {
                    Dictionary<string, object> tmp_DeviceTypeDictionary = __ProductFamilyDictionary[tmp_ProductFamily] as Dictionary<string, object>;

                    foreach (string tmp_DeviceType in tmp_DeviceTypeDictionary.Keys)
                    {
                        Dictionary<string, ITDN> tmp_DeviceDictionary = tmp_DeviceTypeDictionary[tmp_DeviceType] as Dictionary<string, ITDN>;

                        foreach (string tmp_Id in tmp_DeviceDictionary.Keys)
                        {
                            ITDN tmp_TDN = tmp_DeviceDictionary[tmp_Id];

                            try
                            {
                                tmp_TDN.Dispose();
                            }
                            catch (Exception e)
                            {
                                Type tmp_Type = tmp_TDN.GetType();
                                string tmp_Name = tmp_Type.FullName;

                                log.Error(e, new StringBuilder("销毁设备节点时发生错误: ITDN: ").Append(tmp_Name).ToString());
                            }
                        }

                        tmp_DeviceDictionary.Clear();
                    }

                    tmp_DeviceTypeDictionary.Clear();
                }

                __ProductFamilyDictionary.Clear();
                __ProductFamilyDictionary = null;
            }
        }
    }
}
