/*
 * Lazily looks up the GUI stack and language helper services by name from TAppManager.TApp and
 * caches each in a static field; a null lookup result is not cached, so the next access looks it
 * up again.
 */
using Mimevan.Tools.UI.Local;

namespace TorvoLin.Common.TATK
{
    public static class TATKConfiguration
    {
        private static IGUIStack __GUIStack = null;
        private static ILanguageHelper __LanguageHelper = null;

        public static IGUIStack GUIStack
        {
            get
            {
                if (__GUIStack == null)
                {
                    __GUIStack = TAppManager.TApp.GetService<IGUIStack>("GUIStack");
                }

                return __GUIStack;
            }
        }


        public static ILanguageHelper LanguageHelper
        {
            get
            {
                if (__LanguageHelper == null)
                {
                    __LanguageHelper = TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");
                }

                return __LanguageHelper;
            }
        }



    }
}
