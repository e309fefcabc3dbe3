/*
 * Holds one display scan interface entry for TDSICImpl: a GUID-string id assigned on creation, a
 * name, and a current value that updates blank and reset. Dispose only nulls the three fields.
 */
using System;

using Mimevan.Tools.Config.Local;

namespace ValriNia.Framework.Impl
{
    class TDSIImpl : ITDSI, IDisposable
    {
        private String __Id;
        private String __Name;
        private String __Value;

        public String Id
        {
            get { return this.__Id; }
            set { this.__Id = value; }
        }

        public String Name
        {
            get { return this.__Name; }
            set { this.__Name = value; }
        }

        public String Value
        {
            get { return this.__Value; }
            set { this.__Value = value; }
        }

        public void Dispose()
        {
            this.__Id = null;
            this.__Name = null;
            this.__Value = null;
        }
    }
}
