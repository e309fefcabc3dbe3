/*
 * Collects the device records for one serial number, grouped by GSDId into GSDDeviceGroupPojo
 * nodes, and renders them as JSON. AddData ignores records without a GSDId and creates a group the
 * first time an id is seen, naming it from that record. ToView emits the serial number, name and
 * group count, plus each group's JSON with the serial number stamped onto it.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    // 产品编号,产品编号是Id Json节点
    public class GSDSerialNumberPojo : IPojo
    {
        public string SerialNumber;
        public string Name;
        /// <summary>
        /// Keyed by GSDId, so repeated records with the same id build up in one group.
        /// </summary>
        public Dictionary<string, GSDDeviceGroupPojo> DeviceGroupList = new Dictionary<string, GSDDeviceGroupPojo>();
        public void AddData(JToken param)
        {
            string gsdId = param.Value<string>("GSDId");
            string name = param.Value<string>("Name");

            // A record without a GSDId has no group to join and is dropped.
            if(string.IsNullOrEmpty(gsdId))
            {
                return;
            }

            GSDDeviceGroupPojo deviceGroupPojo = null;

            if(DeviceGroupList.ContainsKey(gsdId))
            {
                deviceGroupPojo = DeviceGroupList[gsdId];
            }
            else
            {
                deviceGroupPojo = new GSDDeviceGroupPojo();
                deviceGroupPojo.GSDId = gsdId;
                // The group name comes from the first record with this GSDId; later records with
                // the same id do not change it.
                deviceGroupPojo.Name = name;
                DeviceGroupList.Add(gsdId, deviceGroupPojo);
            }

            deviceGroupPojo.AddData(param);
        }

        public JToken ToView()
        {
            JToken result = null;

            if(DeviceGroupList != null)
            {
                if(DeviceGroupList.Count > 0)
                {
                    // Counts groups, not devices. For example, records with GSDIds A, A and B give
                    // a Count of 2, although three records are stored.
                    int count = DeviceGroupList.Count;
                    result = new JObject();
                    result["SerialNumber"] = SerialNumber;
                    result["Name"] = Name;
                    result["Count"] = count;

                    JArray deviceGroupPojoList = new JArray();
                    foreach(var key in DeviceGroupList.Keys)
                    {
                        var item = DeviceGroupList[key];
                        var json = item.ToView();
                        if(json != null)
                        {
                            // Each group's JObject is built fresh by its ToView, so adding
                            // SerialNumber here changes only the output and not any stored record.
                            json["SerialNumber"] = SerialNumber;
                            deviceGroupPojoList.Add(json);
                        }
                    }

                    // Count is written even when no group renders; in that case DeviceGroupList is
                    // simply left out.
                    if(deviceGroupPojoList.Count > 0)
                    {
                        result["DeviceGroupList"] = deviceGroupPojoList;
                    }
                }
            }

            return result;
        }

        public void Dispose()
        {
            SerialNumber = null;
            Name = null;

            if(DeviceGroupList != null)
            {
                if(DeviceGroupList.Count > 0)
                {
                    foreach(var key in DeviceGroupList.Keys)
                    {
                        var item = DeviceGroupList[key];
                        item.Dispose();
                    }
                    DeviceGroupList.Clear();
                }
                DeviceGroupList = null;
            }
        }
    }
}
