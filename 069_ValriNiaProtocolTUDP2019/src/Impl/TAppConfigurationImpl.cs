/*
 * Keeps the values of ITAppConfiguration in private fields behind plain get/set properties, with
 * no checks or conversion. The class is tagged as the configuration named AppConfiguration for the
 * ITAppConfiguration type. Each property carries its own AppConfig name, and the service-valued
 * ones also carry their interface type. Dispose only sets every field to null and never calls
 * Dispose on the objects they referenced.
 */
using System;

using TorvoLin;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

namespace ValriNia.Protocol.TUDP2019.Impl
{
    [AppConfig(Name = "AppConfiguration", Type=typeof(ITAppConfiguration))]
    public class TAppConfigurationImpl : ITAppConfiguration, IDisposable
    {
        /// <summary>
        /// Every field starts null, and values arrive only through the setters.
        /// </summary>
        public TAppConfigurationImpl()
        {
        }

        private string __Language;

        private TorvoLin.ILanguageHelper __LanguageHelper;

        private TorvoLin.IGUIStack __GUIStack;

        private ITDIFactoryManager __TDIFactoryManager;

        private ITDDFactoryManager __TDDFactoryManager;

        private ITDSIC __TDSIC;

        private ITDNCManager __TDNCManager;

        private ITAppEngine __AppEngine;

		/// <summary>
		/// Stored as given; nothing here checks it against what LanguageHelper can translate.
		/// </summary>
		[AppConfig(Name="Language")]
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

        [AppConfig(Name= "GUIStack", Type = typeof(TorvoLin.IGUIStack))]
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

        [AppConfig(Name = "TDSIC", Type = typeof(ITDSIC))]
        public ITDSIC TDSIC
        {
            get
            {
                return __TDSIC;
            }
            set
            {
                __TDSIC = value;
            }
        }

        [AppConfig(Name = "TDNCManager", Type = typeof(ITDNCManager))]
        public ITDNCManager TDNCManager
        {
            get
            {
                return __TDNCManager;
            }
            set
            {
                __TDNCManager = value;
            }
        }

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
		/// After this, every getter returns null until a setter is called again, and the object
		/// itself remains usable.
		/// </summary>
		public void Dispose()
		{
            __Language = null;
            __LanguageHelper = null;
            __GUIStack = null;
            __TDIFactoryManager = null;
            __TDDFactoryManager = null;
            __TDSIC = null;
            __TDNCManager = null;
            __AppEngine = null;
        }
    }
}
