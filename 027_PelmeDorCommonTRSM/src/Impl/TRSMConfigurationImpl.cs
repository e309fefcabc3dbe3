/*
 * Supplies the names and types that select what the TRSM services edit: configuration name,
 * resource name, resource path, PLC type and processor type. Each is read lazily from a session
 * value under a fixed key and cached in a private field. A MULTIPROG bridge is looked up once by
 * service name. The DataLink services refer to TRSMConfiguration and TRSM.MULTIPROG in their
 * resource attributes, the same names this class and its bridge property carry. Dispose clears
 * every cache and the session reference.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using System;
using TorvoLin;
using static TorvoLin.TAppManager;

namespace PelmeDor.Common.TRSM.Impl
{
    [AppConfig(Name = "TRSMConfiguration")]
    public partial class TRSMConfigurationImpl : ITRSMConfiguration, IDisposable
    {
        /// <summary>
        /// Caches for the string properties; null or empty means not loaded yet.
        /// </summary>
        private String __Configuration;
        private String __Resource;
        private String __ResourcePath;
        private String __PlcType;
        private String __ProcessorType;
        private IMULTIPROGBridge __MULTIPROG;

        /// <summary>
        /// Assigned nowhere in this class except to null in Dispose, so it must be set before any
        /// getter runs with an empty cache.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;


        public String Configuration
        {
            get
            {
                // Empty counts as not loaded, so an empty session value is fetched again on every
                // read. Setting a property to null or empty makes the next read go back to the
                // session. The other string getters follow the same rule.
                if (String.IsNullOrEmpty(__Configuration))
                {
                    __Configuration = AppSession.GetAppBean("ConfigurationName").GetValue<String>();
                }
                return __Configuration;
            }
            set { __Configuration = value; }
        }

        public String Resource
        {
            get
            {
                if (String.IsNullOrEmpty(__Resource))
                {
                    __Resource = AppSession.GetAppBean("ResourceName").GetValue<String>();
                }
                return __Resource;
            }
            set { __Resource = value; }
        }

        public String ResourcePath
        {
            get
            {
                if (String.IsNullOrEmpty(__ResourcePath))
                {
                    __ResourcePath = AppSession.GetAppBean("ResourcePath").GetValue<String>();
                }
                return __ResourcePath;
            }
            set { __ResourcePath = value; }
        }

        public String PlcType
        {
            get
            {
                if (String.IsNullOrEmpty(__PlcType))
                {
                    __PlcType = AppSession.GetAppBean("PlcType").GetValue<String>();
                }
                return __PlcType;
            }
            set { __PlcType = value; }
        }

        public String ProcessorType
        {
            get
            {
                if (String.IsNullOrEmpty(__ProcessorType))
                {
                    __ProcessorType = AppSession.GetAppBean("ProcessorType").GetValue<String>();
                }
                return __ProcessorType;
            }
            set { __ProcessorType = value; }
        }

        [AppConfig(Name = "TRSM.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG
        {
            get
            {
                // The service lookup runs only on the first read. After Dispose resets the cache,
                // the next read looks the service up again.
                if (__MULTIPROG == null)
                {
                    __MULTIPROG = TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
                }
                return __MULTIPROG;
            }
        }

        public void Dispose()
        {
            __MULTIPROG = null;
            __Configuration = null;
            __Resource = null;
            __ResourcePath = null;
            __PlcType = null;
            __ProcessorType = null;
            AppSession = null;
        }
    }
}
