using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace PelmeDor.P700
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode()]
    internal class P700CPUResource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal P700CPUResource()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (Object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("PelmeDor.P700.CPU.Modules.GUI.Resources.P700CPUResource", typeof(P700CPUResource).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Add
        {
            get { return (Bitmap)ResourceManager.GetObject("Add", resourceCulture); }
        }

        internal static Bitmap AI710
        {
            get { return (Bitmap)ResourceManager.GetObject("AI710", resourceCulture); }
        }

        internal static Bitmap AI730
        {
            get { return (Bitmap)ResourceManager.GetObject("AI730", resourceCulture); }
        }

        internal static Bitmap AI740
        {
            get { return (Bitmap)ResourceManager.GetObject("AI740", resourceCulture); }
        }

        internal static Bitmap AO710
        {
            get { return (Bitmap)ResourceManager.GetObject("AO710", resourceCulture); }
        }

        internal static Bitmap Checked
        {
            get { return (Bitmap)ResourceManager.GetObject("Checked", resourceCulture); }
        }

        internal static Bitmap CI710
        {
            get { return (Bitmap)ResourceManager.GetObject("CI710", resourceCulture); }
        }

        internal static Bitmap CM710
        {
            get { return (Bitmap)ResourceManager.GetObject("CM710", resourceCulture); }
        }

        internal static Icon COMPort
        {
            get { return (Icon)ResourceManager.GetObject("COMPort", resourceCulture); }
        }

        internal static Icon COMPort1
        {
            get { return (Icon)ResourceManager.GetObject("COMPort1", resourceCulture); }
        }

        internal static Icon ControllerDevice
        {
            get { return (Icon)ResourceManager.GetObject("ControllerDevice", resourceCulture); }
        }

        internal static Bitmap Delete
        {
            get { return (Bitmap)ResourceManager.GetObject("Delete", resourceCulture); }
        }

        internal static Icon DeviceResource
        {
            get { return (Icon)ResourceManager.GetObject("DeviceResource", resourceCulture); }
        }

        internal static Bitmap DI710
        {
            get { return (Bitmap)ResourceManager.GetObject("DI710", resourceCulture); }
        }

        internal static Bitmap DO710
        {
            get { return (Bitmap)ResourceManager.GetObject("DO710", resourceCulture); }
        }

        internal static Icon ETHPort
        {
            get { return (Icon)ResourceManager.GetObject("ETHPort", resourceCulture); }
        }

        internal static Icon IOModule
        {
            get { return (Icon)ResourceManager.GetObject("IOModule", resourceCulture); }
        }

        internal static Bitmap List
        {
            get { return (Bitmap)ResourceManager.GetObject("List", resourceCulture); }
        }

        internal static Bitmap ListNum
        {
            get { return (Bitmap)ResourceManager.GetObject("ListNum", resourceCulture); }
        }

        internal static Bitmap Machine
        {
            get { return (Bitmap)ResourceManager.GetObject("Machine", resourceCulture); }
        }

        internal static Icon MBS
        {
            get { return (Icon)ResourceManager.GetObject("MBS", resourceCulture); }
        }

        internal static Bitmap NetworkCard
        {
            get { return (Bitmap)ResourceManager.GetObject("NetworkCard", resourceCulture); }
        }

        internal static Bitmap Pedestal
        {
            get { return (Bitmap)ResourceManager.GetObject("Pedestal", resourceCulture); }
        }

        internal static Icon PLCDevice
        {
            get { return (Icon)ResourceManager.GetObject("PLCDevice", resourceCulture); }
        }

        internal static Bitmap PU710
        {
            get { return (Bitmap)ResourceManager.GetObject("PU710", resourceCulture); }
        }

        internal static Bitmap Search
        {
            get { return (Bitmap)ResourceManager.GetObject("Search", resourceCulture); }
        }

        internal static Icon SlaveDevice
        {
            get { return (Icon)ResourceManager.GetObject("SlaveDevice", resourceCulture); }
        }
    }
}
