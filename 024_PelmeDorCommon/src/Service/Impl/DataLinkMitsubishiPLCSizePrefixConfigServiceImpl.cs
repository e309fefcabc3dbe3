/*
 * Keeps an in-memory table of size prefixes for each storage area, X, Y, M and D, and answers
 * lookups against it as JSON. The constructor fills the table once through InitSizePrefixList, and
 * every getter reads that shared dictionary afterwards, so the table must exist before any call.
 * Entries returned by the two single-area getters are deep clones, so callers can change them
 * without touching the table, while the flat list is built from new objects. Lookups that find
 * nothing return null rather than an empty array.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMitsubishiPLCSizePrefixConfigService", Type = typeof(IDataLinkMitsubishiPLCSizePrefixConfigService))]
    public class DataLinkMitsubishiPLCSizePrefixConfigServiceImpl : IDataLinkMitsubishiPLCSizePrefixConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps a storage-area letter to its size-prefix entries; each entry's Name is the prefix
        /// text, and null means the area has no prefix. Only InitSizePrefixList sets it.
        /// </summary>
        private Dictionary<string, List<JToken>> SizePrefixList = null;

        public JArray GetAllSizePrefixList()
        {
            log.Debug("获取所有的三菱PLC尺寸前缀...");

            JArray AllSizePrefixList = new JArray();

            // One running counter is shared across all areas, so OrderNumber is unique over the
            // whole result instead of restarting per area; with four single-entry areas it yields
            // 0 to 3 in the dictionary's enumeration order.
            int OrderNumber = 0;


            foreach (string Area in SizePrefixList.Keys)
            {
                List<JToken> TempPrefixList = SizePrefixList[Area];

                foreach (JToken Prefix in TempPrefixList)
                {
                    string PrefixName = Prefix.Value<string>("Name");
                    string TempName = Area;

                    // The prefix is appended to the area letter only when it is non-empty; with
                    // the built-in data every Name is null, so each result's Name is just the area
                    // letter, such as "D", and its SizePrefix is null.
                    if (PrefixName != null && PrefixName.Length > 0)
                    {
                        TempName = Area + PrefixName;
                    }

                    JToken TempToken = new JObject();
                    TempToken["Name"] = TempName;
                    TempToken["StorageArea"] = Area;
                    TempToken["SizePrefix"] = PrefixName;
                    TempToken["OrderNumber"] = OrderNumber;
                    OrderNumber++;

                    AllSizePrefixList.Add(TempToken);

                }

            }

            log.Debug("获取完成");

            // An empty table yields null, not an empty array, so callers must test for null.
            if (AllSizePrefixList.Count > 0)
            {
                return AllSizePrefixList;
            }
            else
            {
                return null;
            }
        }



        public JArray GetSizePrefixList(string param)
        {
            log.Debug("获取三菱PLC尺寸前缀列表...");

            JArray SizePrefixJArray = null;

            List<JToken> TempSizePrefixList = null;

            // An unknown area leaves the list null and the method returns null; a null param makes
            // TryGetValue throw ArgumentNullException.
            SizePrefixList.TryGetValue(param, out TempSizePrefixList);

            if (TempSizePrefixList != null && TempSizePrefixList.Count > 0)
            {
                SizePrefixJArray = new JArray();

                foreach (JToken prefix in TempSizePrefixList)
                {
                    JToken tempTag = prefix.DeepClone();

                    SizePrefixJArray.Add(tempTag);
                }

            }

            log.Debug("获取完成");

            if (SizePrefixJArray != null && SizePrefixJArray.Count > 0)
            {
                return SizePrefixJArray;

            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Finds the entry of area StorageArea whose prefix equals SizePrefix and returns a deep
        /// clone of the first match, or null.
        /// </summary>
        public JToken GetSizePrefix(JToken param)
        {
            log.Debug("获取三菱PLC尺寸前缀...");

            JToken sizePrefixJToken = null;

            string Area = param.Value<string>("StorageArea");
            string Prefix = param.Value<string>("SizePrefix");

            List<JToken> TempSizePrefixList = null;

            SizePrefixList.TryGetValue(Area, out TempSizePrefixList);

            if (TempSizePrefixList != null && TempSizePrefixList.Count > 0)
            {
                foreach (JToken sizePrefixJT in TempSizePrefixList)
                {
                    string tempPrefix = sizePrefixJT.Value<string>("Name");

                    // An entry with a null or empty Name matches only a request whose SizePrefix
                    // is also null or empty; any other entry needs an exact, case-sensitive match.
                    // For {StorageArea:"D", SizePrefix:null}, the D entry's null Name matches and
                    // is cloned.
                    if (tempPrefix == null || tempPrefix.Length < 1)
                    {
                        if (Prefix == null || Prefix.Length < 1)
                        {
                            sizePrefixJToken = sizePrefixJT.DeepClone();
                            break;
                        }
                    }
                    else
                    {
                        if (tempPrefix == Prefix)
                        {
                            sizePrefixJToken = sizePrefixJT.DeepClone();
                            break;
                        }
                    }
                }
            }

            log.Debug("获取完成");

            return sizePrefixJToken;

        }

        public DataLinkMitsubishiPLCSizePrefixConfigServiceImpl()
        {
            InitSizePrefixList();
        }

        private void InitSizePrefixList()
        {
            // Each Add below needs a distinct key because Dictionary.Add throws on a duplicate;
            // every area gets one entry, whose null Name means no size prefix.
            SizePrefixList = new Dictionary<string, List<JToken>>();

            List<JToken> XPrefixList = new List<JToken>();
            JToken XPrefix = new JObject();
            XPrefix["Name"] = null;
            XPrefix["OrderNumber"] = 0;
            XPrefixList.Add(XPrefix);
            SizePrefixList.Add("X", XPrefixList);

            List<JToken> YPrefixList = new List<JToken>();
            JToken YPrefix = new JObject();
            YPrefix["Name"] = null;
            YPrefix["OrderNumber"] = 0;
            YPrefixList.Add(YPrefix);
            SizePrefixList.Add("Y", YPrefixList);

            List<JToken> MPrefixList = new List<JToken>();
            JToken MPrefix = new JObject();
            MPrefix["Name"] = null;
            MPrefix["OrderNumber"] = 0;
            MPrefixList.Add(MPrefix);
            SizePrefixList.Add("M", MPrefixList);

            List<JToken> DPrefixList = new List<JToken>();
            JToken DPrefix = new JObject();
            DPrefix["Name"] = null;
            DPrefix["OrderNumber"] = 0;
            DPrefixList.Add(DPrefix);
            SizePrefixList.Add("D", DPrefixList);
        }


    }
}
