/*
 * Holds one main family of a vendor and the product families under it. AddData reads ProductFamily
 * from each record, ignores records without it, and forwards the record to a GSDProductFamilyPojo
 * keyed by that value, creating the child the first time the value appears. ToView builds an
 * object with Name and ProductFamilyList only when at least one product family renders, and
 * otherwise returns null. Dispose releases the subtree.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.GSD.Pojo
{
    // 主产品
    public class GSDMainFamilyPojo
    {
        /// <summary>
        /// Set by GSDVendorPojo from the record's MainFamily field when this node is created.
        /// </summary>
        public string Name;
        public Dictionary<string, GSDProductFamilyPojo> ProductFamilyList = new Dictionary<string, GSDProductFamilyPojo>();
        public void AddData(JToken param)
        {
            string productFamily = param.Value<string>("ProductFamily");

            if (string.IsNullOrEmpty(productFamily))
            {
                return;
            }

            GSDProductFamilyPojo productFamilyPojo = null;

            if(ProductFamilyList.ContainsKey(productFamily))
            {
                productFamilyPojo = ProductFamilyList[productFamily];
            }
            else
            {
                productFamilyPojo = new GSDProductFamilyPojo();
                productFamilyPojo.Name = productFamily;
                ProductFamilyList.Add(productFamily, productFamilyPojo);
            }

            // The record is forwarded whole, because the product family and the levels below it
            // each read their own key fields from it.
            productFamilyPojo.AddData(param);
        }

        public JToken ToView()
        {
            JToken result = null;

            if(ProductFamilyList != null)
            {
                if(ProductFamilyList.Count > 0)
                {
                    JArray productFamilyArray = new JArray();
                    foreach (var key in ProductFamilyList.Keys)
                    {
                        var item = ProductFamilyList[key];
                        var json = item.ToView();
                        if (json != null)
                        {
                            productFamilyArray.Add(json);
                        }
                    }

                    // If every product family renders null, this node returns null as well, so the
                    // vendor leaves it out of MainFamilyList.
                    if(productFamilyArray.Count > 0)
                    {
                        result = new JObject();
                        result["Name"] = Name;
                        result["ProductFamilyList"] = productFamilyArray;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Disposes each product family before clearing, then nulls the dictionary, after which
        /// ToView returns null.
        /// </summary>
        public void Dispose()
        {
            Name = null;
            if (ProductFamilyList != null)
            {
                if (ProductFamilyList.Count > 0)
                {
                    foreach (var key in ProductFamilyList.Keys)
                    {
                        var item = ProductFamilyList[key];
                        item.Dispose();
                    }
                    ProductFamilyList.Clear();
                }
                ProductFamilyList = null;
            }
        }
    }
}
