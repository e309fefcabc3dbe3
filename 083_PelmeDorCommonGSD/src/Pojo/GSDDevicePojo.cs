/*
 * Root of the tree built from flat device records. It groups records by VendorName into
 * GSDVendorPojo nodes, which pass each record down through main family, product family, optional
 * category and sub-category, and serial number, and finally into a device group keyed by GSDId.
 * ToView returns a JSON array of vendor objects, or null when nothing renders.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    public class GSDDevicePojo : IPojo
    {
        /// <summary>
        /// Keyed by VendorName; a vendor node is created the first time its name appears and is
        /// reused for every later record with that name.
        /// </summary>
        public Dictionary<string, GSDVendorPojo> VendorList = new Dictionary<string, GSDVendorPojo>();
        public void AddData(JToken param)
        {
            string vendorName = param.Value<string>("VendorName");

            // Records without a VendorName are dropped here and never reach the lower levels.
            if(string.IsNullOrEmpty(vendorName))
            {
                return;
            }

            GSDVendorPojo vendorPojo = null;

            if(VendorList.ContainsKey(vendorName))
            {
                vendorPojo = VendorList[vendorName];
            }
            else
            {
                vendorPojo = new GSDVendorPojo();
                vendorPojo.Name = vendorName;
                VendorList.Add(vendorName, vendorPojo);
            }

            vendorPojo.AddData(param);
        }

        public JToken ToView()
        {
            JToken result = null; // 默认是null

            if(VendorList != null)
            {
                if(VendorList.Count > 0)
                {
                    JArray array = new JArray();
                    foreach(var key in VendorList.Keys)
                    {
                        var item = VendorList[key];
                        var json = item.ToView();
                        if(json != null)
                        {
                            array.Add(json);
                        }
                    }

                    // Returns null instead of an empty array when no vendor renders, so callers
                    // must check for null.
                    if(array.Count > 0)
                    {
                        result = array;
                    }
                }
            }

            return result;
        }

        public void Dispose()
        {
            if (VendorList != null)
            {
                if (VendorList.Count > 0)
                {
                    foreach (var key in VendorList.Keys)
                    {
                        var item = VendorList[key];
                        item.Dispose();
                    }
                    VendorList.Clear();
                }
                VendorList = null;
            }
        }
    }
}
