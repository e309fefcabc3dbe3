/*
 * Serves a fixed table that maps each Siemens PLC storage-area code to the size-prefix entries
 * allowed for it, each entry a JSON object with Name and OrderNumber. The constructor fills the
 * table once through InitSizePrefixList, and every public method only reads it afterwards.
 * GetSizePrefixList returns one area's entries, GetSizePrefix picks one entry by area and prefix,
 * and GetAllSizePrefixList flattens all areas into combined names such as "MB". The lookup methods
 * hand out deep clones, so callers can change what they receive without altering the shared table.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSiemensPLCSizePrefixConfigService", Type = typeof(IDataLinkSiemensPLCSizePrefixConfigService))]
    public class DataLinkSiemensPLCSizePrefixConfigServiceImpl : IDataLinkSiemensPLCSizePrefixConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Key is the storage-area code. The value list holds that area's prefix entries, where an
        /// entry with a null Name stands for the bare area with no size prefix.
        /// </summary>
        private Dictionary<string, List<JToken>> SizePrefixList;

        /// <summary>
        /// Returns deep copies of the entries for area code param, or null when the code is unknown
        /// or its list is empty. A null param makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public JArray GetSizePrefixList(string param)
        {
            log.Debug("获取西门子PLC尺寸前缀列表...");
            JArray result = null;

            List<JToken> objSizePrefixList = null;
            SizePrefixList.TryGetValue(param, out objSizePrefixList);
            if (objSizePrefixList != null && objSizePrefixList.Count > 0)
            {
                result = new JArray();
                foreach (JToken objSizePrefix in objSizePrefixList)
                {
                    // The entry is cloned because JToken objects can be edited in place, and
                    // handing out the stored token would let a caller change the table for later
                    // calls.
                    JToken tmpSizePrefix = objSizePrefix.DeepClone();
                    result.Add(tmpSizePrefix);
                }
            }
            log.Debug("获取完成");

            // This test always matches a non-null result, because result is only created when the
            // list has entries and every entry is added to it.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Reads StorageArea and SizePrefix from param and returns a clone of the first matching
        /// entry in that area, or null if none match. A missing StorageArea gives a null key, and
        /// TryGetValue then throws.
        /// </summary>
        public JToken GetSizePrefix(JToken param)
        {
            log.Debug("获取西门子PLC尺寸前缀...");
            JToken result = null;

            String objStorageArea = param.Value<String>("StorageArea");
            String objSizePrefix = param.Value<String>("SizePrefix");

            List<JToken> objSizePrefixList = null;
            SizePrefixList.TryGetValue(objStorageArea, out objSizePrefixList);
            if (objSizePrefixList != null && objSizePrefixList.Count > 0)
            {
                foreach (JToken tmpSizePrefix in objSizePrefixList)
                {
                    String tmpName = tmpSizePrefix.Value<String>("Name");
                    if (tmpName == null || tmpName.Length < 1)
                    {
                        if (objSizePrefix == null || objSizePrefix.Length < 1)
                        {
                            result = tmpSizePrefix.DeepClone();
                            break;
                        }
                    }
                    else
                    {
                        // Named entries use an exact, case-sensitive string compare. For example,
                        // area "M" with "W" returns {Name:"W", OrderNumber:2}, but "w" matches
                        // nothing.
                        if (tmpName == objSizePrefix)
                        {
                            result = tmpSizePrefix.DeepClone();
                            break;
                        }
                    }
                }
            }
            log.Debug("获取完成");

            return result;
        }

        public DataLinkSiemensPLCSizePrefixConfigServiceImpl()
        {
            InitSizePrefixList();
        }

        /// <summary>
        /// Builds the table of ten areas. I, Q, AI, AQ, T and C each get only an unnamed entry, and
        /// M, S, SM and V each get an unnamed entry plus B, W and D, which makes 22 entries in all.
        /// Each entry's OrderNumber is its position within its own area's list, not across all
        /// areas. Dictionary.Add throws if a key is repeated.
        /// </summary>
        private void InitSizePrefixList()
        {
            SizePrefixList = new Dictionary<string, List<JToken>>();
            List<JToken> objSizePrefixList1 = new List<JToken>();
            JToken pSizePrefix1 = new JObject();
            pSizePrefix1["Name"] = null;
            pSizePrefix1["OrderNumber"] = 0;
            objSizePrefixList1.Add(pSizePrefix1);
            SizePrefixList.Add("I", objSizePrefixList1);
            List<JToken> objSizePrefixList2 = new List<JToken>();
            JToken pSizePrefix2 = new JObject();
            pSizePrefix2["Name"] = null;
            pSizePrefix2["OrderNumber"] = 0;
            objSizePrefixList2.Add(pSizePrefix2);
            SizePrefixList.Add("Q", objSizePrefixList2);
            List<JToken> objSizePrefixList3 = new List<JToken>();
            JToken pSizePrefix3 = new JObject();
            pSizePrefix3["Name"] = null;
            pSizePrefix3["OrderNumber"] = 0;
            objSizePrefixList3.Add(pSizePrefix3);
            SizePrefixList.Add("AI", objSizePrefixList3);
            List<JToken> objSizePrefixList4 = new List<JToken>();
            JToken pSizePrefix4 = new JObject();
            pSizePrefix4["Name"] = null;
            pSizePrefix4["OrderNumber"] = 0;
            objSizePrefixList4.Add(pSizePrefix4);
            SizePrefixList.Add("AQ", objSizePrefixList4);
            List<JToken> objSizePrefixList5 = new List<JToken>();
            JToken pSizePrefix5p1 = new JObject();
            pSizePrefix5p1["Name"] = null;
            pSizePrefix5p1["OrderNumber"] = 0;
            objSizePrefixList5.Add(pSizePrefix5p1);
            JToken pSizePrefix5p2 = new JObject();
            pSizePrefix5p2["Name"] = "B";
            pSizePrefix5p2["OrderNumber"] = 1;
            objSizePrefixList5.Add(pSizePrefix5p2);
            JToken pSizePrefix5p3 = new JObject();
            pSizePrefix5p3["Name"] = "W";
            pSizePrefix5p3["OrderNumber"] = 2;
            objSizePrefixList5.Add(pSizePrefix5p3);
            JToken pSizePrefix5p4 = new JObject();
            pSizePrefix5p4["Name"] = "D";
            pSizePrefix5p4["OrderNumber"] = 3;
            objSizePrefixList5.Add(pSizePrefix5p4);
            SizePrefixList.Add("M", objSizePrefixList5);
            List<JToken> objSizePrefixList6 = new List<JToken>();
            JToken pSizePrefix6p1 = new JObject();
            pSizePrefix6p1["Name"] = null;
            pSizePrefix6p1["OrderNumber"] = 0;
            objSizePrefixList6.Add(pSizePrefix6p1);
            JToken pSizePrefix6p2 = new JObject();
            pSizePrefix6p2["Name"] = "B";
            pSizePrefix6p2["OrderNumber"] = 1;
            objSizePrefixList6.Add(pSizePrefix6p2);
            JToken pSizePrefix6p3 = new JObject();
            pSizePrefix6p3["Name"] = "W";
            pSizePrefix6p3["OrderNumber"] = 2;
            objSizePrefixList6.Add(pSizePrefix6p3);
            JToken pSizePrefix6p4 = new JObject();
            pSizePrefix6p4["Name"] = "D";
            pSizePrefix6p4["OrderNumber"] = 3;
            objSizePrefixList6.Add(pSizePrefix6p4);
            SizePrefixList.Add("S", objSizePrefixList6);
            List<JToken> objSizePrefixList7 = new List<JToken>();
            JToken pSizePrefix7p1 = new JObject();
            pSizePrefix7p1["Name"] = null;
            pSizePrefix7p1["OrderNumber"] = 0;
            objSizePrefixList7.Add(pSizePrefix7p1);
            JToken pSizePrefix7p2 = new JObject();
            pSizePrefix7p2["Name"] = "B";
            pSizePrefix7p2["OrderNumber"] = 1;
            objSizePrefixList7.Add(pSizePrefix7p2);
            JToken pSizePrefix7p3 = new JObject();
            pSizePrefix7p3["Name"] = "W";
            pSizePrefix7p3["OrderNumber"] = 2;
            objSizePrefixList7.Add(pSizePrefix7p3);
            JToken pSizePrefix7p4 = new JObject();
            pSizePrefix7p4["Name"] = "D";
            pSizePrefix7p4["OrderNumber"] = 3;
            objSizePrefixList7.Add(pSizePrefix7p4);
            SizePrefixList.Add("SM", objSizePrefixList7);
            List<JToken> objSizePrefixList8 = new List<JToken>();
            JToken pSizePrefix8p1 = new JObject();
            pSizePrefix8p1["Name"] = null;
            pSizePrefix8p1["OrderNumber"] = 0;
            objSizePrefixList8.Add(pSizePrefix8p1);
            JToken pSizePrefix8p2 = new JObject();
            pSizePrefix8p2["Name"] = "B";
            pSizePrefix8p2["OrderNumber"] = 1;
            objSizePrefixList8.Add(pSizePrefix8p2);
            JToken pSizePrefix8p3 = new JObject();
            pSizePrefix8p3["Name"] = "W";
            pSizePrefix8p3["OrderNumber"] = 2;
            objSizePrefixList8.Add(pSizePrefix8p3);
            JToken pSizePrefix8p4 = new JObject();
            pSizePrefix8p4["Name"] = "D";
            pSizePrefix8p4["OrderNumber"] = 3;
            objSizePrefixList8.Add(pSizePrefix8p4);
            SizePrefixList.Add("V", objSizePrefixList8);
            List<JToken> objSizePrefixList9 = new List<JToken>();
            JToken pSizePrefix9 = new JObject();
            pSizePrefix9["Name"] = null;
            pSizePrefix9["OrderNumber"] = 0;
            objSizePrefixList9.Add(pSizePrefix9);
            SizePrefixList.Add("T", objSizePrefixList9);
            List<JToken> objSizePrefixList10 = new List<JToken>();
            JToken pSizePrefix10 = new JObject();
            pSizePrefix10["Name"] = null;
            pSizePrefix10["OrderNumber"] = 0;
            objSizePrefixList10.Add(pSizePrefix10);
            SizePrefixList.Add("C", objSizePrefixList10);
        }

        /// <summary>
        /// Flattens every area's entries into new objects holding Name, StorageArea, SizePrefix and
        /// a running OrderNumber. The order of areas is the dictionary's enumeration order.
        /// </summary>
        public JArray GetAllSizePrefixList()
        {
            log.Debug("获取所有的西门子PLC尺寸前缀...");
            JArray result = new JArray();
            int ordrNumber = 0;
            foreach (String storageArea in SizePrefixList.Keys)
            {
                List<JToken> objSizePrefixList = SizePrefixList[storageArea];
                foreach (JToken objSizePrefix in objSizePrefixList)
                {
                    String sizePrefix = objSizePrefix.Value<String>("Name");
                    String name = storageArea;
                    // Name joins the area code and the prefix when a prefix exists, so area "M"
                    // with "B" gives "MB". The unnamed entry keeps only the area code, as "M", and
                    // its SizePrefix field stays null.
                    if (sizePrefix != null && sizePrefix.Length > 0)
                    {
                        name = storageArea + sizePrefix;
                    }
                    JToken data = new JObject();
                    data["Name"] = name;
                    data["StorageArea"] = storageArea;
                    data["SizePrefix"] = sizePrefix;
                    // Unlike the stored per-area OrderNumber, this counter runs on across all
                    // areas. An area's unnamed entry and its B entry therefore get consecutive
                    // numbers, and the next area continues where the last one stopped.
                    data["OrderNumber"] = ordrNumber;
                    ordrNumber++;
                    result.Add(data);
                }
            }
            log.Debug("获取完成");

            // Null is returned only if the table holds no entries at all.
            if (result.Count > 0)
            {
                return result;
            }
            return null;
        }
    }
}
