/*
 * Holds the serial numbers filed under one sub-category and renders them as JSON. AddData drops
 * records without a SerialNumber and routes each remaining record to a GSDSerialNumberPojo keyed
 * by that number, creating it the first time with the record's Name. ToView returns null unless at
 * least one serial number renders, which lets GSDCategoryAPojo prune empty sub-categories.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    // 第二级分类类别子类别(下一级是 SerialNumber + GSDSerialNumberPojo)
    public class GSDSubCategoryAPojo : IPojo
    {
        /// <summary>
        /// Set by GSDCategoryAPojo from the record's SubCategoryName when this node is created.
        /// </summary>
        public string Name;
        public Dictionary<string, GSDSerialNumberPojo> SerialNumberList = new Dictionary<string, GSDSerialNumberPojo>();
        public void AddData(JToken param)
        {
            string serialNumber = param.Value<string>("SerialNumber");
            // Name only seeds a newly created child; later records with the same serial number
            // keep the first name.
            string name = param.Value<string>("Name");

            if (string.IsNullOrEmpty(serialNumber))
            {
                return;
            }

            GSDSerialNumberPojo serialNumberPojo = null;

            if (SerialNumberList.ContainsKey(serialNumber))
            {
                serialNumberPojo = SerialNumberList[serialNumber];
            }
            else
            {
                serialNumberPojo = new GSDSerialNumberPojo();
                serialNumberPojo.SerialNumber = serialNumber;
                serialNumberPojo.Name = name;
                SerialNumberList.Add(serialNumber, serialNumberPojo);
            }

            // The full record goes down so the serial-number node can group it by GSDId.
            serialNumberPojo.AddData(param);
        }

        public JToken ToView()
        {
            JToken result = null;

            if(SerialNumberList != null)
            {
                if (SerialNumberList.Count > 0)
                {
                    JArray array = new JArray();
                    foreach (var key in SerialNumberList.Keys)
                    {
                        var item = SerialNumberList[key];
                        var json = item.ToView();
                        if (json != null)
                        {
                            array.Add(json);
                        }
                    }
                    
                    // Name and SerialNumberList are emitted together or not at all, so a rendered
                    // sub-category always has a non-empty list.
                    if(array.Count > 0)
                    {
                        result = new JObject();
                        result["Name"] = Name;
                        result["SerialNumberList"] = array;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Disposes each child before clearing, then nulls the dictionary, so ToView afterwards
        /// returns null.
        /// </summary>
        public void Dispose()
        {
            Name = null;
            if (SerialNumberList != null)
            {
                if (SerialNumberList.Count > 0)
                {
                    foreach (var key in SerialNumberList.Keys)
                    {
                        var item = SerialNumberList[key];
                        item.Dispose();
                    }
                    SerialNumberList.Clear();
                }
                SerialNumberList = null;
            }
        }
    }
}
