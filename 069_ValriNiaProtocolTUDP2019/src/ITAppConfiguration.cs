/*
 * Declares the settings and shared services an application configuration exposes: the language
 * string, the language helper, the GUI stack, two factory managers, TDSIC, TDNCManager and the
 * application engine, each with a getter and a setter.
 */
using TorvoLin;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

namespace ValriNia.Protocol.TUDP2019
{
    public interface ITAppConfiguration
	{
		string Language
		{
			get;
			set;
		}

		TorvoLin.ILanguageHelper LanguageHelper
        {
			get;
			set;
        }

        TorvoLin.IGUIStack GUIStack
        {
			get;
			set;
        }

        ITDIFactoryManager TDIFactoryManager
        {
			get;
			set;
        }

        ITDDFactoryManager TDDFactoryManager
        {
            get;
            set;
        }

        ITDSIC TDSIC
        {
            get;
            set;
        }

        ITDNCManager TDNCManager
        {
            get;
            set;
        }

        ITAppEngine AppEngine
        {
            get;
            set;
        }
    }
}
