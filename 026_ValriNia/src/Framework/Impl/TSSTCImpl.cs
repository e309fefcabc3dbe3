/*
 * Registered under the TSSTC name, it holds one scan type in a settable string property, and
 * Dispose resets that value to null.
 */
using System;

using Mimevan.Tools.Config.Local;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TSSTC", Type = typeof(ITSSTC))]
    public class TSSTCImpl : ITSSTC,IDisposable
    {
        private String __ScanType;

        public String ScanType
        {
            get { return this.__ScanType; }
            set { this.__ScanType = value; }
        }

        public void Dispose()
        {
            this.__ScanType = null;
        }
    }
}
