/*
 * Reads the CI510 slave device COM port view through the injected mapper and returns rows as JSON.
 * GetPortListByPortTypeName narrows the list to the given port type names when any are sent;
 * otherwise it falls back to the same unfiltered query GetPortList uses. GetPortByPath picks one
 * port by parent and path. Empty results come back as null, not as empty arrays.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "CI510SlaveDeviceCOMPortViewService", Type = typeof(ICI510SlaveDeviceCOMPortViewService))]
    public class CI510SlaveDeviceCOMPortViewServiceImpl: ICI510SlaveDeviceCOMPortViewService
    {
        [AppResource("CI510SlaveDeviceCOMPortViewMapper")]
        public ICI510SlaveDeviceCOMPortViewMapper PortMapper;

        public JArray GetPortList(string param)
        {
            JArray jarr = null;
            // The mapper does the filtering by parent; param is passed through unchanged.
            var list = PortMapper.SelectPortList(param);
            if (list != null && list.Count > 0)
            {
                jarr = JArray.FromObject(list);
            }
            // Only a non-empty array leaves here, so callers see null both for no rows and for a
            // null list from the mapper.
            if (jarr != null && jarr.Count > 0)
            {
                return jarr;
            }
            else
            {
                return null;
            }
        }

        public JArray GetPortListByPortTypeName(JToken param)
        {
            JArray jarr = null;
            string parent_id = param.Value<string>("ParentId");
            List<string> nameList = null;
            var jaNameList = param["PortTypeNameList"] as JArray;
            // A missing key, a value that is not a JSON array, or an empty array all leave
            // nameList null, which selects the unfiltered query below; e.g. {"ParentId":"p"} runs
            // SelectPortList("p").
            if (jaNameList != null && jaNameList.Count > 0)
            {
                nameList = jaNameList.ToObject< List<string>>();
            }
            List<CI510SlaveDeviceCOMPortViewEntity> list = null;
            // The name list is handed to the mapper as is, so how the names are matched is decided
            // there.
            if (nameList != null && nameList.Count > 0)
            {
                list = PortMapper.SelectPortListByPortTypeName(parent_id, nameList);
            }
            else
            {
                list = PortMapper.SelectPortList(parent_id);
            }

            if (list != null && list.Count > 0)
            {
                jarr = JArray.FromObject(list);
            }
            if (jarr != null && jarr.Count > 0)
            {
                return jarr;
            }
            else
            {
                return null;
            }
        }

        public JToken GetPortByPath(JToken param)
        {
            JToken tk = null;
            // Missing ParentId or Path keys read as null and are passed straight to the mapper.
            string parent_id = param.Value<string>("ParentId");
            string path = param.Value<string>("Path");
            var entity = PortMapper.SelectPortByPath(parent_id, path);
            if (entity != null)
            {
                tk = JObject.FromObject(entity);
            }
            return tk;
        }
    }
}
