/*
 * Holds the SYRITIALib Application COM object together with two configured settings, which
 * AppConfig attributes bind to the names "Language" and "IsExpress". It exposes the application's
 * active project, and Dispose releases the COM reference.
 */
namespace PelmeDor
{
    using SYRITIALib;
    using Mimevan.Tools.Config.Local;
    using System;
    using System.Runtime.InteropServices;

    [AppConfig(Name = "MULTIPROG", Type = typeof(IMULTIPROGBridge))]
    public class MULTIPROGBridgeImpl : IMULTIPROGBridge
    {
        private SYRITIALib.Application __Application;

        private string __Language;
        private bool __IsExpress;
        
        public SYRITIALib.Application Application
        {
            get { return __Application; }
            set { __Application = value; }
        }

        [AppConfig(Name = "Language")]
        public string Language
        {
            get { return __Language; }
            set { __Language = value; }
        }

        [AppConfig(Name = "IsExpress")]
        public bool IsExpress
        {
            get { return __IsExpress; }
            set { __IsExpress = value; }
        }

        public Project ActiveProject
        {
            // Reads straight through to the COM object, so it throws NullReferenceException when
            // Application is unset or after Dispose.
            get { return __Application.ActiveProject; }
        }

        public void Dispose()
        {
            if (__Application != null)
            {
                // The runtime callable wrapper is released only when the value is a COM object,
                // and nulling the field makes a second Dispose a no-op.
                if (Marshal.IsComObject(__Application)) { Marshal.ReleaseComObject(__Application); }
                __Application = null;
            }
        }
    }
}
