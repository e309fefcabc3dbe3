/*
 * Holds the plugin's shared settings as plain settable properties, registered under the
 * AppConfiguration name. The settings are the language, user role, language helper, GUI stack, TDI
 * and TDD factory managers and application engine. The plugin entry fills all seven from host
 * services at startup, so the values are then available from this one bean.
 */
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Server;
using System;
using ValriNia.Framework.Impl;
using TorvoLin;

namespace ValriNia.P600
{
    /// <summary>
    /// 程序配置接口实现类
    /// </summary>
    [AppConfig(Name = "AppConfiguration", Type = typeof(ITAppConfiguration))]
    public class TAppConfigurationImpl : ITAppConfiguration
    {
        /// <summary>
        /// Stays null until the plugin entry assigns the host's language at startup.
        /// </summary>
        private string __Language = null;

        [AppConfig(Name = "Language")]
        public string Language
        {
            get
            {
                return __Language;
            }
            set
            {
                __Language = value;
            }
        }

        /// <summary>
        /// Stays at 0 until startup copies the host's user role in.
        /// </summary>
        private int __UserRole;

        [AppConfig(Name = "UserRole")]
        public int UserRole
        {
            get
            {
                return __UserRole;
            }
            set
            {
                __UserRole = value;
            }
        }

        private TorvoLin.ILanguageHelper __LanguageHelper = null;

        [AppConfig(Name = "LanguageHelper", Type = typeof(TorvoLin.ILanguageHelper))]
        public TorvoLin.ILanguageHelper LanguageHelper
        {
            get
            {
                return __LanguageHelper;
            }
            set
            {
                __LanguageHelper = value;
            }
        }

        private TorvoLin.IGUIStack __GUIStack = null;

        [AppConfig(Name = "GUIStack", Type = typeof(TorvoLin.IGUIStack))]
        public TorvoLin.IGUIStack GUIStack
        {
            get
            {
                return __GUIStack;
            }
            set
            {
                __GUIStack = value;
            }
        }

        /// <summary>
        /// Startup sets this to the same host-wide TDI manager instance that the plugin entry
        /// registers its TDI factory with.
        /// </summary>
        private ITDIFactoryManager __TDIFactoryManager = null;

        [AppConfig(Name = "TDIFactoryManager", Type = typeof(ITDIFactoryManager))]
        public ITDIFactoryManager TDIFactoryManager
        {
            get
            {
                return __TDIFactoryManager;
            }
            set
            {
                __TDIFactoryManager = value;
            }
        }

        /// <summary>
        /// Like the TDI manager above, this is the host instance that receives the plugin's TDD
        /// factory.
        /// </summary>
        private ITDDFactoryManager __TDDFactoryManager = null;

        [AppConfig(Name = "TDDFactoryManager", Type = typeof(ITDDFactoryManager))]
        public ITDDFactoryManager TDDFactoryManager
        {
            get
            {
                return __TDDFactoryManager;
            }
            set
            {
                __TDDFactoryManager = value;
            }
        }

        /// <summary>
        /// Startup sets this once from the host's AppEngine service.
        /// </summary>
        private ITAppEngine __AppEngine = null;

        [AppConfig(Name = "AppEngine", Type = typeof(ITAppEngine))]
        public ITAppEngine AppEngine
        {
            get
            {
                return __AppEngine;
            }
            set
            {
                __AppEngine = value;
            }
        }

        /// <summary>
        /// Dispose only drops references. It calls Dispose on none of the held objects.
        /// </summary>
        public void Dispose()
        {
            __Language = null;
            __LanguageHelper = null;
            __GUIStack = null;
            __AppEngine = null;
        }
    }
}
