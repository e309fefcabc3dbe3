/*
 * Stores the raw device records that share one GSDId and renders them with that id and a name.
 * ToView returns null until a record has been added.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    // Device 节点分组
    public class GSDDeviceGroupPojo : IPojo
    {
        public string GSDId;
        public string Name;
        /// <summary>
        /// Holds references to the tokens passed to AddData; null tokens are skipped, so every
        /// entry can be cloned in ToView.
        /// </summary>
        public List<JToken> DeviceList = new List<JToken>();

        public void AddData(JToken param)
        {
            if(param != null)
            {
                DeviceList.Add(param);
            }
        }

        public JToken ToView()
        {
            JToken result = null;

            if(DeviceList != null)
            {
                if (DeviceList.Count > 0)
                {
                    result = new JObject();
                    result["GSDId"] = GSDId;
                    result["Name"] = Name;
                    JArray deviceGroupList = new JArray();
                    foreach (var item in DeviceList)
                    {
                        // Cloning gives the output its own copies, so edits to the returned JSON
                        // never change the stored records.
                        var json = item.DeepClone();
                        deviceGroupList.Add(json);
                    }
                    result["DeviceList"] = deviceGroupList;
                }
            }

            return result;
        }

        public void Dispose()
        {
            GSDId = null;
            Name = null;

            if (DeviceList != null)
            {
                if (DeviceList.Count > 0)
                {
                    DeviceList.Clear();
                }
                DeviceList = null;
            }
        }
    }
}
