/*
 * Remembers one chosen display scan interface per scan type as a plain string map. UpdateDSI
 * ignores empty arguments and otherwise replaces any earlier choice for the type. GetDSI returns
 * the stored value, or null for an empty or unknown type. Both return early once Dispose has
 * nulled the map; Dispose clears the map and nulls both the map and the lock.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mimevan.Tools.Config.Local;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TSSIC", Type = typeof(ITSSIC))]
    public class TSSICImpl : ITSSIC, IDisposable
    {
        private Object lockObj = new Object();

        private Dictionary<String, String> __ScanTypeDictionary = new Dictionary<string, string>();

        public void UpdateDSI(String scanType, String scanInterface)
        {
            if (String.IsNullOrEmpty(scanType))
            {
                return;
            }

            if (String.IsNullOrEmpty(scanInterface))
            {
                return;
            }

            if (this.__ScanTypeDictionary == null)
            {
                return;
            }

            lock (this.lockObj)
            {
                // Remove followed by Add overwrites the earlier choice. For example, updating type
                // T from A to B leaves only T → B.
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    this.__ScanTypeDictionary.Remove(scanType);
                }

                this.__ScanTypeDictionary.Add(scanType, scanInterface);
            }
        }

        public String GetDSI(String param)
        {
            String mScanInterface = null;

            if (String.IsNullOrEmpty(param))
            {
                return mScanInterface;
            }

            if (this.__ScanTypeDictionary == null)
            {
                return mScanInterface;
            }

            lock (this.lockObj)
            {
                if (this.__ScanTypeDictionary.ContainsKey(param))
                {
                    mScanInterface = this.__ScanTypeDictionary[param];
                }
            }

            return mScanInterface;
        }

        public void Dispose()
        {
            if (this.__ScanTypeDictionary != null)
            {
                if (this.__ScanTypeDictionary.Count > 0)
                {
                    this.__ScanTypeDictionary.Clear();
                }

                this.__ScanTypeDictionary = null;
                this.lockObj = null;
            }
        }
    }
}
