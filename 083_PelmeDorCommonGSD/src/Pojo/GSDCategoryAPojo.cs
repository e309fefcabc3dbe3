/*
 * Groups flat device records under one category of a product family and renders them as JSON.
 * AddData drops records without a SerialNumber. Records that carry a SubCategoryName go to a
 * GSDSubCategoryAPojo keyed by that name, and the rest go straight to a GSDSerialNumberPojo keyed
 * by serial number. ToView asks each child for its JSON and prunes the branches that render null.
 * Dispose tears the tree down, and AddData reads the dictionaries without null checks, so it must
 * only run before Dispose.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    // 第二级分类类别(下一级是 SubCategory)
    public class GSDCategoryAPojo : IPojo
    {
        /// <summary>
        /// Set by GSDProductFamilyPojo from the record's CategoryName when this node is created;
        /// ToView writes it as Name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Holds children for records that name a sub-category, keyed by SubCategoryName.
        /// </summary>
        public Dictionary<string, GSDSubCategoryAPojo> SubCategoryList = new Dictionary<string, GSDSubCategoryAPojo>();
        /// <summary>
        /// Holds children for records without a sub-category, keyed by SerialNumber. The same
        /// serial number can also appear, separately, under a sub-category in the map above.
        /// </summary>
        public Dictionary<string, GSDSerialNumberPojo> SerialNumberList = new Dictionary<string, GSDSerialNumberPojo>();
        public void AddData(JToken param)
        {
            // Name is used only when a new serial-number child is created, so the first record
            // seen for a serial number fixes its display name.
            string name = param.Value<string>("Name");
            string serialNumber = param.Value<string>("SerialNumber");
            string subCategoryName = param.Value<string>("SubCategoryName");

            // Both branches need a serial number, so a record without one is ignored before any
            // child is created.
            if(string.IsNullOrEmpty(serialNumber))
            {
                return;
            }

            if(string.IsNullOrEmpty(subCategoryName))  // 下一级是GSDSerialNumberPojo
            {
                GSDSerialNumberPojo serialNumberPojo = null;
                if(SerialNumberList.ContainsKey(serialNumber))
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

                // The whole record is passed down so the serial-number node can read GSDId and
                // store the record itself in a device group.
                serialNumberPojo.AddData(param);
            }
            else  // 下一级是GSDSubCategoryAPojo
            {
                GSDSubCategoryAPojo subCategoryAPojo = null;

                if (SubCategoryList.ContainsKey(subCategoryName))
                {
                    subCategoryAPojo = SubCategoryList[subCategoryName];
                }
                else
                {
                    subCategoryAPojo = new GSDSubCategoryAPojo();
                    subCategoryAPojo.Name = subCategoryName;
                    SubCategoryList.Add(subCategoryName, subCategoryAPojo);
                }

                subCategoryAPojo.AddData(param);
            }
        }

        public JToken ToView()
        {
            JToken result = null;
            JArray subCategoryArray = null;
            if(SubCategoryList != null)
            {
                if(SubCategoryList.Count > 0)
                {
                    subCategoryArray = new JArray();
                    foreach (var key in SubCategoryList.Keys)
                    {
                        GSDSubCategoryAPojo item = SubCategoryList[key];
                        var json = item.ToView();
                        if(json != null)
                        {
                            subCategoryArray.Add(json);
                        }
                    }
                }
            }

            JArray serialNumberArray = null;
            if (SerialNumberList != null)
            {
                if (SerialNumberList.Count > 0)
                {
                    serialNumberArray = new JArray();
                    foreach (var key in SerialNumberList.Keys)
                    {
                        GSDSerialNumberPojo item = SerialNumberList[key];
                        var json = item.ToView();
                        if (json != null)
                        {
                            serialNumberArray.Add(json);
                        }
                    }
                }
            }

            // Returning null means there is nothing to show. For example, a category whose
            // children all render null returns null, and GSDProductFamilyPojo then leaves it out
            // of its CategoryList.
            if ((subCategoryArray == null || subCategoryArray.Count < 1) && (serialNumberArray == null || serialNumberArray.Count < 1))
            {
                return result;
            }

            result = new JObject();
            result["Name"] = Name;
            // Empty arrays are omitted, so a consumer sees SubCategoryList, SerialNumberList or
            // both, but never neither.
            if(subCategoryArray != null && subCategoryArray.Count > 0)
            {
                result["SubCategoryList"] = subCategoryArray;
            }
            if (serialNumberArray != null && serialNumberArray.Count > 0)
            {
                result["SerialNumberList"] = serialNumberArray;
            }

            return result;
        }

        /// <summary>
        /// Disposes every child before clearing each dictionary, then nulls both dictionaries;
        /// after that, ToView returns null because both null checks fail.
        /// </summary>
        public void Dispose()
        {
            Name = null;
            if (SubCategoryList != null)
            {
                if (SubCategoryList.Count > 0)
                {
                    foreach (var key in SubCategoryList.Keys)
                    {
                        var item = SubCategoryList[key];
                        item.Dispose();
                    }
                    SubCategoryList.Clear();
                }
                SubCategoryList = null;
            }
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
