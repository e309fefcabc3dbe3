/*
 * Builds a fixed table of 56 JSON entries once, in the constructor. Each entry pairs a storage
 * area with one data type it can be read as, and the table is never changed afterwards.
 * GetAreaList returns a copy of the whole table in its stored order. GetAreaByDataType scans the
 * same table for the entry whose StorageArea and DataType both equal the caller's values. Both
 * methods hand out deep clones, so callers can edit what they receive without altering the entries
 * that later calls read.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationSiemensPLCStorageAreaConfigService", Type = typeof(IPresentationSiemensPLCStorageAreaConfigService))]
    public class PresentationSiemensPLCStorageAreaConfigServiceImpl : IPresentationSiemensPLCStorageAreaConfigService
    {
        /// <summary>
        /// One static logger is shared by all instances; each public method writes one debug line
        /// before its work and one after it.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the entries in insertion order, which matches each entry's OrderNumber (0 to 55).
        /// The constructor assigns it and nothing reassigns or edits it later, so both lookup
        /// methods see the same contents on every call.
        /// </summary>
        private List<JToken> DataTypeList;
        public PresentationSiemensPLCStorageAreaConfigServiceImpl()
        {
            // Must run before either public method is used, because both iterate DataTypeList; if
            // the list were still null the foreach would throw a NullReferenceException.
            InitDataTypeList();
        }

        private void InitDataTypeList()
        {
            // A fresh list is created here, so the table starts empty and holds exactly the
            // entries added below.
            this.DataTypeList = new List<JToken>();

            // Name is the label for an entry, StorageArea is the key used for matching, and
            // DataType picks one interpretation of that area. Name alone is not unique: AI, for
            // example, appears three times, with WORD, INT and UINT.
            JToken token = new JObject();
            token["Name"] = "I";
            token["StorageArea"] = "I";
            token["SizePrefix"] = "X";
            token["DataType"] = "BOOL";
            // OrderNumber only records the entry's position and is returned to callers as part of
            // the entry; neither method in this class reads it, and GetAreaList keeps list order
            // regardless of its value.
            token["OrderNumber"] = 0;
            this.DataTypeList.Add(token);

            JToken token1 = new JObject();
            token1["Name"] = "Q";
            token1["StorageArea"] = "Q";
            token1["SizePrefix"] = "X";
            token1["DataType"] = "BOOL";
            token1["OrderNumber"] = 1;
            this.DataTypeList.Add(token1);

            JToken token2 = new JObject();
            // Analog entries use the same string for Name and StorageArea and offer only the
            // word-sized types with prefix W; there is no bit or byte entry for AI or AQ.
            token2["Name"] = "AI";
            token2["StorageArea"] = "AI";
            token2["SizePrefix"] = "W";
            token2["DataType"] = "WORD";
            token2["OrderNumber"] = 2;
            this.DataTypeList.Add(token2);

            JToken token3 = new JObject();
            token3["Name"] = "AI";
            token3["StorageArea"] = "AI";
            token3["SizePrefix"] = "W";
            token3["DataType"] = "INT";
            token3["OrderNumber"] = 3;
            this.DataTypeList.Add(token3);

            JToken token4 = new JObject();
            token4["Name"] = "AI";
            token4["StorageArea"] = "AI";
            token4["SizePrefix"] = "W";
            token4["DataType"] = "UINT";
            token4["OrderNumber"] = 4;
            this.DataTypeList.Add(token4);

            JToken token5 = new JObject();
            token5["Name"] = "AQ";
            token5["StorageArea"] = "AQ";
            token5["SizePrefix"] = "W";
            token5["DataType"] = "WORD";
            token5["OrderNumber"] = 5;
            this.DataTypeList.Add(token5);

            JToken token6 = new JObject();
            token6["Name"] = "AQ";
            token6["StorageArea"] = "AQ";
            token6["SizePrefix"] = "W";
            token6["DataType"] = "INT";
            token6["OrderNumber"] = 6;
            this.DataTypeList.Add(token6);

            JToken token7 = new JObject();
            token7["Name"] = "AQ";
            token7["StorageArea"] = "AQ";
            token7["SizePrefix"] = "W";
            token7["DataType"] = "UINT";
            token7["OrderNumber"] = 7;
            this.DataTypeList.Add(token7);

            // The M area starts the full layout: 11 entries, from the BOOL bit at order 8 through
            // REAL at order 18.
            JToken token8 = new JObject();
            token8["Name"] = "M";
            token8["StorageArea"] = "M";
            token8["SizePrefix"] = "X";
            token8["DataType"] = "BOOL";
            token8["OrderNumber"] = 8;
            this.DataTypeList.Add(token8);

            JToken token9 = new JObject();
            // From here on, the byte, word and double entries of M, S, SM and V carry a Name made
            // of the area letter(s) plus the size letter (M plus B gives MB), while StorageArea
            // stays just the area. A lookup for StorageArea "M" with DataType "BYTE" therefore
            // returns this entry, even though its Name is "MB".
            token9["Name"] = "MB";
            token9["StorageArea"] = "M";
            token9["SizePrefix"] = "B";
            token9["DataType"] = "BYTE";
            token9["OrderNumber"] = 9;
            this.DataTypeList.Add(token9);

            JToken token10 = new JObject();
            token10["Name"] = "MB";
            token10["StorageArea"] = "M";
            token10["SizePrefix"] = "B";
            token10["DataType"] = "SINT";
            token10["OrderNumber"] = 10;
            this.DataTypeList.Add(token10);

            JToken token11 = new JObject();
            token11["Name"] = "MB";
            token11["StorageArea"] = "M";
            token11["SizePrefix"] = "B";
            token11["DataType"] = "USINT";
            token11["OrderNumber"] = 11;
            this.DataTypeList.Add(token11);

            JToken token12 = new JObject();
            token12["Name"] = "MW";
            token12["StorageArea"] = "M";
            token12["SizePrefix"] = "W";
            token12["DataType"] = "WORD";
            token12["OrderNumber"] =12;
            this.DataTypeList.Add(token12);

            JToken token13 = new JObject();
            token13["Name"] = "MW";
            token13["StorageArea"] = "M";
            token13["SizePrefix"] = "W";
            token13["DataType"] = "INT";
            token13["OrderNumber"] = 13;
            this.DataTypeList.Add(token13);

            JToken token14 = new JObject();
            token14["Name"] = "MW";
            token14["StorageArea"] = "M";
            token14["SizePrefix"] = "W";
            token14["DataType"] = "UINT";
            token14["OrderNumber"] = 14;
            this.DataTypeList.Add(token14);

            JToken token15 = new JObject();
            // Four double-word types share the D prefix. DWORD, DINT, UDINT and REAL differ only
            // in DataType, so DataType is the only field that tells these entries apart.
            token15["Name"] = "MD";
            token15["StorageArea"] = "M";
            token15["SizePrefix"] = "D";
            token15["DataType"] = "DWORD";
            token15["OrderNumber"] = 15;
            this.DataTypeList.Add(token15);

            JToken token16 = new JObject();
            token16["Name"] = "MD";
            token16["StorageArea"] = "M";
            token16["SizePrefix"] = "D";
            token16["DataType"] = "DINT";
            token16["OrderNumber"] = 16;
            this.DataTypeList.Add(token16);

            JToken token17 = new JObject();
            token17["Name"] = "MD";
            token17["StorageArea"] = "M";
            token17["SizePrefix"] = "D";
            token17["DataType"] = "UDINT";
            token17["OrderNumber"] = 17;
            this.DataTypeList.Add(token17);

            JToken token18 = new JObject();
            token18["Name"] = "MD";
            token18["StorageArea"] = "M";
            token18["SizePrefix"] = "D";
            token18["DataType"] = "REAL";
            token18["OrderNumber"] = 18;
            this.DataTypeList.Add(token18);

            // The S block repeats the M layout exactly, from the S bit at order 19 through SD REAL
            // at order 29.
            JToken token19 = new JObject();
            token19["Name"] = "S";
            token19["StorageArea"] = "S";
            token19["SizePrefix"] = "X";
            token19["DataType"] = "BOOL";
            token19["OrderNumber"] = 19;
            this.DataTypeList.Add(token19);

            JToken token20 = new JObject();
            token20["Name"] = "SB";
            token20["StorageArea"] = "S";
            token20["SizePrefix"] = "B";
            token20["DataType"] = "BYTE";
            token20["OrderNumber"] = 20;
            this.DataTypeList.Add(token20);

            JToken token21 = new JObject();
            token21["Name"] = "SB";
            token21["StorageArea"] = "S";
            token21["SizePrefix"] = "B";
            token21["DataType"] = "SINT";
            token21["OrderNumber"] = 21;
            this.DataTypeList.Add(token21);

            JToken token22 = new JObject();
            token22["Name"] = "SB";
            token22["StorageArea"] = "S";
            token22["SizePrefix"] = "B";
            token22["DataType"] = "USINT";
            token22["OrderNumber"] = 22;
            this.DataTypeList.Add(token22);

            JToken token23 = new JObject();
            token23["Name"] = "SW";
            token23["StorageArea"] = "S";
            token23["SizePrefix"] = "W";
            token23["DataType"] = "WORD";
            token23["OrderNumber"] = 23;
            this.DataTypeList.Add(token23);

            JToken token24 = new JObject();
            token24["Name"] = "SW";
            token24["StorageArea"] = "S";
            token24["SizePrefix"] = "W";
            token24["DataType"] = "INT";
            token24["OrderNumber"] = 24;
            this.DataTypeList.Add(token24);

            JToken token25 = new JObject();
            token25["Name"] = "SW";
            token25["StorageArea"] = "S";
            token25["SizePrefix"] = "W";
            token25["DataType"] = "UINT";
            token25["OrderNumber"] = 25;
            this.DataTypeList.Add(token25);

            JToken token26 = new JObject();
            token26["Name"] = "SD";
            token26["StorageArea"] = "S";
            token26["SizePrefix"] = "D";
            token26["DataType"] = "DWORD";
            token26["OrderNumber"] = 26;
            this.DataTypeList.Add(token26);

            JToken token27 = new JObject();
            token27["Name"] = "SD";
            token27["StorageArea"] = "S";
            token27["SizePrefix"] = "D";
            token27["DataType"] = "DINT";
            token27["OrderNumber"] = 27;
            this.DataTypeList.Add(token27);

            JToken token28 = new JObject();
            token28["Name"] = "SD";
            token28["StorageArea"] = "S";
            token28["SizePrefix"] = "D";
            token28["DataType"] = "UDINT";
            token28["OrderNumber"] = 28;
            this.DataTypeList.Add(token28);

            JToken token29 = new JObject();
            token29["Name"] = "SD";
            token29["StorageArea"] = "S";
            token29["SizePrefix"] = "D";
            token29["DataType"] = "REAL";
            token29["OrderNumber"] = 29;
            this.DataTypeList.Add(token29);

            // SM is a two-letter area, so its sized names have three letters (SMB, SMW, SMD);
            // StorageArea stays "SM" for all 11 entries, orders 30 to 40.
            JToken token30 = new JObject();
            token30["Name"] = "SM";
            token30["StorageArea"] = "SM";
            token30["SizePrefix"] = "X";
            token30["DataType"] = "BOOL";
            token30["OrderNumber"] = 30;
            this.DataTypeList.Add(token30);

            JToken token31 = new JObject();
            token31["Name"] = "SMB";
            token31["StorageArea"] = "SM";
            token31["SizePrefix"] = "B";
            token31["DataType"] = "BYTE";
            token31["OrderNumber"] = 31;
            this.DataTypeList.Add(token31);

            JToken token32 = new JObject();
            token32["Name"] = "SMB";
            token32["StorageArea"] = "SM";
            token32["SizePrefix"] = "B";
            token32["DataType"] = "SINT";
            token32["OrderNumber"] = 32;
            this.DataTypeList.Add(token32);

            JToken token33 = new JObject();
            token33["Name"] = "SMB";
            token33["StorageArea"] = "SM";
            token33["SizePrefix"] = "B";
            token33["DataType"] = "USINT";
            token33["OrderNumber"] = 33;
            this.DataTypeList.Add(token33);

            JToken token34 = new JObject();
            token34["Name"] = "SMW";
            token34["StorageArea"] = "SM";
            token34["SizePrefix"] = "W";
            token34["DataType"] = "WORD";
            token34["OrderNumber"] = 34;
            this.DataTypeList.Add(token34);

            JToken token35 = new JObject();
            token35["Name"] = "SMW";
            token35["StorageArea"] = "SM";
            token35["SizePrefix"] = "W";
            token35["DataType"] = "INT";
            token35["OrderNumber"] = 35;
            this.DataTypeList.Add(token35);

            JToken token36 = new JObject();
            token36["Name"] = "SMW";
            token36["StorageArea"] = "SM";
            token36["SizePrefix"] = "W";
            token36["DataType"] = "UINT";
            token36["OrderNumber"] = 36;
            this.DataTypeList.Add(token36);

            JToken token37 = new JObject();
            token37["Name"] = "SMD";
            token37["StorageArea"] = "SM";
            token37["SizePrefix"] = "D";
            token37["DataType"] = "DWORD";
            token37["OrderNumber"] = 37;
            this.DataTypeList.Add(token37);

            JToken token38 = new JObject();
            token38["Name"] = "SMD";
            token38["StorageArea"] = "SM";
            token38["SizePrefix"] = "D";
            token38["DataType"] = "DINT";
            token38["OrderNumber"] = 38;
            this.DataTypeList.Add(token38);

            JToken token39 = new JObject();
            token39["Name"] = "SMD";
            token39["StorageArea"] = "SM";
            token39["SizePrefix"] = "D";
            token39["DataType"] = "UDINT";
            token39["OrderNumber"] = 39;
            this.DataTypeList.Add(token39);

            JToken token40 = new JObject();
            token40["Name"] = "SMD";
            token40["StorageArea"] = "SM";
            token40["SizePrefix"] = "D";
            token40["DataType"] = "REAL";
            token40["OrderNumber"] = 40;
            this.DataTypeList.Add(token40);

            // The V block is the last full layout, from the V bit at order 41 through VD REAL at
            // order 51.
            JToken token41 = new JObject();
            token41["Name"] = "V";
            token41["StorageArea"] = "V";
            token41["SizePrefix"] = "X";
            token41["DataType"] = "BOOL";
            token41["OrderNumber"] = 41;
            this.DataTypeList.Add(token41);

            JToken token42 = new JObject();
            token42["Name"] = "VB";
            token42["StorageArea"] = "V";
            token42["SizePrefix"] = "B";
            token42["DataType"] = "BYTE";
            token42["OrderNumber"] = 42;
            this.DataTypeList.Add(token42);

            JToken token43 = new JObject();
            token43["Name"] = "VB";
            token43["StorageArea"] = "V";
            token43["SizePrefix"] = "B";
            token43["DataType"] = "SINT";
            token43["OrderNumber"] = 43;
            this.DataTypeList.Add(token43);

            JToken token44 = new JObject();
            token44["Name"] = "VB";
            token44["StorageArea"] = "V";
            token44["SizePrefix"] = "B";
            token44["DataType"] = "USINT";
            token44["OrderNumber"] = 44;
            this.DataTypeList.Add(token44);

            JToken token45 = new JObject();
            token45["Name"] = "VW";
            token45["StorageArea"] = "V";
            token45["SizePrefix"] = "W";
            token45["DataType"] = "WORD";
            token45["OrderNumber"] = 45;
            this.DataTypeList.Add(token45);

            JToken token46 = new JObject();
            token46["Name"] = "VW";
            token46["StorageArea"] = "V";
            token46["SizePrefix"] = "W";
            token46["DataType"] = "INT";
            token46["OrderNumber"] = 46;
            this.DataTypeList.Add(token46);

            JToken token47 = new JObject();
            token47["Name"] = "VW";
            token47["StorageArea"] = "V";
            token47["SizePrefix"] = "W";
            token47["DataType"] = "UINT";
            token47["OrderNumber"] = 47;
            this.DataTypeList.Add(token47);

            JToken token48 = new JObject();
            token48["Name"] = "VD";
            token48["StorageArea"] = "V";
            token48["SizePrefix"] = "D";
            token48["DataType"] = "DWORD";
            token48["OrderNumber"] = 48;
            this.DataTypeList.Add(token48);

            JToken token49 = new JObject();
            token49["Name"] = "VD";
            token49["StorageArea"] = "V";
            token49["SizePrefix"] = "D";
            token49["DataType"] = "DINT";
            token49["OrderNumber"] = 49;
            this.DataTypeList.Add(token49);

            JToken token50 = new JObject();
            token50["Name"] = "VD";
            token50["StorageArea"] = "V";
            token50["SizePrefix"] = "D";
            token50["DataType"] = "UDINT";
            token50["OrderNumber"] = 50;
            this.DataTypeList.Add(token50);

            JToken token51 = new JObject();
            token51["Name"] = "VD";
            token51["StorageArea"] = "V";
            token51["SizePrefix"] = "D";
            token51["DataType"] = "REAL";
            token51["OrderNumber"] = 51;
            this.DataTypeList.Add(token51);

            // T and C entries have no SizePrefix key, unlike every entry before them. Anything
            // reading SizePrefix from a returned entry must handle a missing property for orders
            // 52 to 55.
            JToken token52 = new JObject();
            token52["Name"] = "T";
            token52["StorageArea"] = "T";
            token52["DataType"] = "BOOL";
            token52["OrderNumber"] = 52;
            this.DataTypeList.Add(token52);

            JToken token53 = new JObject();
            token53["Name"] = "T";
            token53["StorageArea"] = "T";
            token53["DataType"] = "UDINT";
            token53["OrderNumber"] = 53;
            this.DataTypeList.Add(token53);

            JToken token54 = new JObject();
            token54["Name"] = "C";
            token54["StorageArea"] = "C";
            token54["DataType"] = "BOOL";
            token54["OrderNumber"] = 54;
            this.DataTypeList.Add(token54);

            JToken token55 = new JObject();
            token55["Name"] = "C";
            token55["StorageArea"] = "C";
            token55["DataType"] = "UINT";
            token55["OrderNumber"] = 55;
            this.DataTypeList.Add(token55);
        }

        /// <summary>
        /// Returns a new JArray holding all 56 entries in table order, orders 0 to 55. Each call
        /// builds its own array, so two results never share tokens with each other or with the
        /// table.
        /// </summary>
        public JArray GetAreaList()
        {
            log.Debug("获取西门子PLC存储区域列表...");

            JArray result = new JArray();

            foreach (JToken dataTypeOption in this.DataTypeList)
            {
                // Cloning keeps the stored entry detached from the caller's array. Without it,
                // adding the stored token would make the array its parent, and any edit the caller
                // made to the result would change the shared table for every later call.
                JToken tmp = dataTypeOption.DeepClone();
                result.Add(tmp);
            }

            log.Debug("获取完成");

            return result;
        }

        /// <summary>
        /// Finds the single entry matching the caller's area and data type, such as the one used to
        /// describe a configured address. Example: a param of {"StorageArea":"V","DataType":"REAL"}
        /// matches the entry at order 51 and returns a copy with Name "VD" and SizePrefix "D".
        /// param must not be null, because its keys are read directly.
        /// </summary>
        public JToken GetAreaByDataType(JToken param)
        {
            log.Debug("获取西门子PLC存储区域...");

            // Stays null when no entry matches, so an unknown pair gives the caller null rather
            // than an exception.
            JToken result = null;

            // If param has no StorageArea key, this reads as null. Every table entry has a
            // non-null StorageArea, so such a request matches nothing and the method returns null.
            string StorageArea = param.Value<string>("StorageArea");

            // DataType is read the same way. Together with StorageArea it forms the lookup key;
            // Name and SizePrefix in param are ignored.
            string DataType = param.Value<string>("DataType");

            foreach (JToken dataTypeOption in this.DataTypeList)
            {
                string StorageAreaInner = dataTypeOption.Value<string>("StorageArea");

                string DataTypeInner = dataTypeOption.Value<string>("DataType");

                // The C# string == compares ordinally and is case-sensitive, so "real" will not
                // match "REAL". Both fields must match: StorageArea "AI" with DataType "BOOL"
                // finds no entry, because AI lists only WORD, INT and UINT.
                if (StorageAreaInner == StorageArea && DataTypeInner == DataType)
                {
                    // Each pair occurs once in the table, so the first hit is the only one and
                    // break simply ends the scan early. The clone keeps the caller's copy separate
                    // from the stored entry.
                    result = dataTypeOption.DeepClone();
                    break;
                }
            }

            log.Debug("获取完成");

            return result;
        }
    }
}
