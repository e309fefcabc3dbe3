/*
 * Serves a fixed list of three serial stop-bit choices, named "1", "1.5" and "2". The list is
 * built once in the constructor and kept in a private field. Both read methods hand out deep
 * clones, so a caller that edits the returned JSON cannot change what other callers see.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "COMStopBitConfigService", Type = typeof(ICOMStopBitConfigService))]
    public class COMStopBitConfigServiceImpl: ICOMStopBitConfigService
    {
        private List<JToken> StopBitList = null;

        public JArray GetStopBitList()
        {
            JArray jarr = new JArray();
            // Returns a new array on each call, holding copies in list order.
            foreach (var tk in StopBitList)
            {
                var cloned = tk.DeepClone();
                jarr.Add(cloned);
            }
            return jarr;
        }

        public JToken GetStopBitByName(string param)
        {
            JToken tk = null;
            // Compares names by exact ordinal string equality and returns the first match; e.g.
            // "1.5" yields a copy of the second entry, while "1,5" or null yields null.
            foreach (var tmp in StopBitList)
            {
                string name = tmp.Value<string>("Name");
                if (name == param)
                {
                    tk = tmp.DeepClone();
                    break;
                }
            }
            return tk;
        }

        public COMStopBitConfigServiceImpl()
        {
            // The list must exist before either read method runs, since both loop over it without
            // a null check.
            InitStopBitList();
        }

        private void InitStopBitList()
        {
            StopBitList = new List<JToken>();

            JToken tk1 = new JObject();
            tk1["Name"] = "1";
            // OrderNumber follows the position in the list, 0 to 2.
            tk1["OrderNumber"] = 0;
            StopBitList.Add(tk1);

            JToken tk2 = new JObject();
            tk2["Name"] = "1.5";
            tk2["OrderNumber"] = 1;
            StopBitList.Add(tk2);

            JToken tk3 = new JObject();
            tk3["Name"] = "2";
            tk3["OrderNumber"] = 2;
            StopBitList.Add(tk3);

        }
    }

}
