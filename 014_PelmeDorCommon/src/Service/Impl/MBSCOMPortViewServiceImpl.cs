/*
 * Reads COM-port view rows through the port mapper and turns them into JSON. The two list methods
 * return null instead of an empty array when nothing matches, and the by-path lookup returns null
 * when the mapper finds no entity, so callers must check for null. GetPortListByPortTypeName
 * narrows the result by a list of type names but falls back to the same unfiltered query
 * GetPortList uses.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSCOMPortViewService",Type = typeof(IMBSCOMPortViewService))]
    public class MBSCOMPortViewServiceImpl : IMBSCOMPortViewService
    {
        [AppResource("MBSCOMPortViewMapper")]
        public IMBSCOMPortViewMapper PortMapper;

        public JArray GetPortList(string param)
        {
            JArray portArray = null;
            // param is handed to the mapper as the parent key; a null list and an empty list both
            // lead to the null result below.
            List<MBSCOMPortViewEntity> list = PortMapper.SelectPortList(param);
            if (list!=null&&list.Count>0)
            {
                portArray = JArray.FromObject(list);
            }
     
            return portArray!=null&&portArray.Count>0 ? portArray : null;
        }

        public JArray GetPortListByPortTypeName(JToken param)
        {
            JArray portArray = null;
            string parentId = param.Value<string>("ParentId");
            List<string> portTypeNameList = null;
            // A missing key or a value that is not a JSON array gives null here, which selects the
            // unfiltered query; for example {"ParentId":"p1","PortTypeNameList":[]} returns every
            // port of p1.
            JArray portTypeNameArray = param["PortTypeNameList"] as JArray;
            if (portTypeNameArray!=null&&portTypeNameArray.Count>0)
            {
                portTypeNameList = portTypeNameArray.ToObject<List<string>>();
            }
            List<MBSCOMPortViewEntity> list = null;
            if (portTypeNameList!=null&&portTypeNameList.Count>0)
            {
                list = PortMapper.SelectPortListByPortTypeName(parentId,portTypeNameList);
            }
            else
            {
                list = PortMapper.SelectPortList(parentId);
            }
            
            if (list!=null&&list.Count>0)
            {
                portArray = JArray.FromObject(list);
            }
     
            return portArray!=null&&portArray.Count>0 ? portArray : null;
        }

        public JToken GetPortByPath(JToken param)
        {
            JToken portResult = null;
            string parentId = param.Value<string>("ParentId");
            string path = param.Value<string>("Path");
            MBSCOMPortViewEntity entity = PortMapper.SelectPortByPath(parentId , path);
            if (entity!=null)
            {
                portResult = JObject.FromObject(entity);
            }
            return portResult;
        }
    }
}
