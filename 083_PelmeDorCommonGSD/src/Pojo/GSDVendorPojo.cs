/*
 * Holds one vendor and the main families under it, the level directly beneath GSDDevicePojo.
 * AddData routes each record by its MainFamily field into a GSDMainFamilyPojo, skipping records
 * without one. ToView returns an object with Name and MainFamilyList, or null when no main family
 * renders. Dispose disposes each child before dropping the dictionary.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    // 主要的供应商, 起始是Vendor
    public class GSDVendorPojo
    {
        /// <summary>
        /// Set by GSDDevicePojo from the record's VendorName when this node is created.
        /// </summary>
        public string Name;
        /// <summary>
        /// Keyed by MainFamily value, so records that share a value end up in one child.
        /// </summary>
        public Dictionary<string, GSDMainFamilyPojo> MainFamilyList = new Dictionary<string, GSDMainFamilyPojo>();

        public void AddData(JToken param)
        {
            string mainFamily = param.Value<string>("MainFamily");

            if(string.IsNullOrEmpty(mainFamily))
            {
                return;
            }

            GSDMainFamilyPojo mainFamilyPojo = null;

            if(MainFamilyList.ContainsKey(mainFamily))
            {
                mainFamilyPojo = MainFamilyList[mainFamily];
            }
            else
            {
                mainFamilyPojo = new GSDMainFamilyPojo();
                mainFamilyPojo.Name = mainFamily;
                MainFamilyList.Add(mainFamily, mainFamilyPojo);
            }

            // The record goes down unchanged. Each level reads only its own key field, so one flat
            // record must carry the keys for every level it passes through.
            mainFamilyPojo.AddData(param);
        }

        public JToken ToView()
        {
            JToken result = null;

            if(MainFamilyList != null )
            {
                if(MainFamilyList.Count > 0)
                {
                    JArray mainFamilyArray = new JArray();
                    foreach(var key in MainFamilyList.Keys)
                    {
                        var item = MainFamilyList[key];
                        var json = item.ToView();
                        if(json != null)
                        {
                            mainFamilyArray.Add(json);
                        }
                    }

                    // Returns null when every main family rendered null, so GSDDevicePojo leaves
                    // this vendor out of its array.
                    if(mainFamilyArray.Count > 0)
                    {
                        result = new JObject();
                        result["Name"] = Name;
                        result["MainFamilyList"] = mainFamilyArray;
                    }
                }
            }

            return result;
        }

        public void Dispose()
        {
            Name = null;
            if(MainFamilyList != null)
            {
                if(MainFamilyList.Count > 0)
                {
                    foreach(var key in MainFamilyList.Keys)
                    {
                        var item = MainFamilyList[key];
                        item.Dispose();
                    }
                    MainFamilyList.Clear();
                }
                MainFamilyList = null;
            }
        }
    }
}
