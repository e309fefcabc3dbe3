/*
 * Groups flat device records under one product family and renders them as JSON, mirroring
 * GSDCategoryAPojo one level higher. AddData drops records without a SerialNumber. Records with a
 * CategoryName go to a GSDCategoryAPojo keyed by that name, and the rest go directly to a
 * GSDSerialNumberPojo keyed by serial number. ToView merges both child maps into one object,
 * leaving out children that render null. Dispose releases the subtree, so AddData, which reads the
 * dictionaries unchecked, belongs before it.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    // 子产品系列
    public class GSDProductFamilyPojo : IPojo
    {
        /// <summary>
        /// Set by GSDMainFamilyPojo from the record's ProductFamily field when this node is first
        /// created.
        /// </summary>
        public string Name;
        /// <summary>
        /// Holds children for records that carry a CategoryName, keyed by that name.
        /// </summary>
        public Dictionary<string, GSDCategoryAPojo> CategoryList = new Dictionary<string, GSDCategoryAPojo>();
        /// <summary>
        /// Holds children for records without a category, keyed by SerialNumber; this map is
        /// independent of the serial numbers held inside the categories.
        /// </summary>
        public Dictionary<string, GSDSerialNumberPojo> SerialNumberList = new Dictionary<string, GSDSerialNumberPojo>();

        public void AddData(JToken param)
        {
            // Name only seeds a serial-number child when it is created here; later records with
            // the same serial number keep the first name.
            string name = param.Value<string>("Name");
            string serialNumber = param.Value<string>("SerialNumber");
            string categoryName = param.Value<string>("CategoryName");

            // This check runs before the branch, so even records bound for a category need a
            // serial number; GSDCategoryAPojo repeats the check.
            if (string.IsNullOrEmpty(serialNumber))
            {
                return;
            }

            // For example, a record with SerialNumber S1 and CategoryName C goes to
            // CategoryList[C], which branches again on SubCategoryName. A record with SerialNumber
            // S1 and no CategoryName goes to SerialNumberList[S1].
            if (string.IsNullOrEmpty(categoryName))  // 下一级是GSDSerialNumberPojo
            {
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

                serialNumberPojo.AddData(param);
            }
            else  // 下一级是 GSDCategoryA
            {
                GSDCategoryAPojo categoryAPojo = null;

                if (CategoryList.ContainsKey(categoryName))
                {
                    categoryAPojo = CategoryList[categoryName];
                }
                else
                {
                    categoryAPojo = new GSDCategoryAPojo();
                    categoryAPojo.Name = categoryName;
                    CategoryList.Add(categoryName, categoryAPojo);
                }

                categoryAPojo.AddData(param);
            }
        }
        public JToken ToView()
        {
            JToken result = null;
            JArray categoryArray = null;
            if (CategoryList != null)
            {
                if (CategoryList.Count > 0)
                {
                    categoryArray = new JArray();
                    foreach (var key in CategoryList.Keys)
                    {
                        GSDCategoryAPojo item = CategoryList[key];
                        var json = item.ToView();
                        if (json != null)
                        {
                            categoryArray.Add(json);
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

            // Returns null when neither map produced anything, so GSDMainFamilyPojo drops this
            // product family from its array.
            if ((categoryArray == null || categoryArray.Count < 1) && (serialNumberArray == null || serialNumberArray.Count < 1))
            {
                return result;
            }

            result = new JObject();
            result["Name"] = Name;
            // Each list key is written only when its array is non-empty; a consumer may see
            // CategoryList, SerialNumberList or both.
            if (categoryArray != null && categoryArray.Count > 0)
            {
                result["CategoryList"] = categoryArray;
            }
            if (serialNumberArray != null && serialNumberArray.Count > 0)
            {
                result["SerialNumberList"] = serialNumberArray;
            }

            return result;
        }

        /// <summary>
        /// Disposes the children of both maps before clearing them, then nulls both maps, so ToView
        /// afterwards returns null.
        /// </summary>
        public void Dispose()
        {
            Name = null;
            if (CategoryList != null)
            {
                if (CategoryList.Count > 0)
                {
                    foreach (var key in CategoryList.Keys)
                    {
                        var item = CategoryList[key];
                        item.Dispose();
                    }
                    CategoryList.Clear();
                }
                CategoryList = null;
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
