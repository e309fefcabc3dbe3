/*
 * Holds the node list for a device list view and turns it back into device records. The list is
 * replaced through the TDNList setter and emptied by ClearTDNList, both under lockObj, and
 * GetTDDList collects the JSON record kept in each node's Tag.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace ValriNia
{
    /// <summary>
    /// 设备节点列表视图实现
    /// </summary>
    [AppUI(Name = "TDRList", Type = typeof(ITDRList))]
    public class TDRListImpl : ITDRList
    {
        private List<ITDN> __TDNList;
        /// <summary>
        /// 设备节点列表
        /// </summary>
        public List<ITDN> TDNList
        {
            get
            {
                return __TDNList;
            }
            set
            {
                // Goes through SetTDNList, so a different old list is emptied under the lock
                // before it is replaced.
                SetTDNList(value);
            }
        }

        #region 公共方法

        /// <summary>
        /// 获取所有设备节点对应的设备数据列表
        /// </summary>
        /// <returns>设备数据列表</returns>
        public JArray GetTDDList()
        {
            JArray result = null;
            List<ITDN> tdnList = TDNList;
            if (tdnList != null && tdnList.Count > 0)
            {
                result = new JArray();
                foreach (ITDN tdn in tdnList)
                {
                    // Nodes whose Tag is not a JToken are skipped. Example: three nodes, one with
                    // a non-JSON Tag, give a two-item array.
                    JToken tdd = tdn.Tag as JToken;
                    if (tdd != null)
                    {
                        result.Add(tdd);
                    }
                }
            }
            // No nodes, or no node with a JSON Tag, gives null rather than an empty array.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// 清空设备节点列表
        /// </summary>
        public void ClearTDNList()
        {
            lock (lockObj)
            {
                if (__TDNList != null)
                {
                    // Clearing empties the list object itself, so any caller holding it sees it
                    // empty, and TDNList then returns null.
                    __TDNList.Clear();
                    __TDNList = null;
                }
            }
        }

        #endregion

        #region 私有方法

        private void SetTDNList(List<ITDN> param)
        {
            lock (lockObj)
            {
                // A previous, other list is cleared before being replaced, so any caller still
                // holding it sees it emptied; the same list assigned again is kept.
                if (__TDNList != null && !ReferenceEquals(__TDNList, param))
                {
                    __TDNList.Clear();
                    __TDNList = null;
                }
                __TDNList = param;
            }
        }

        private object lockObj = new object();

        #endregion

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
