/*
 * Handles compilation of one resource on behalf of its parent ITRAgent. When the parent has a
 * device with a compile observer, the call and its ref Errors flag go straight to that observer.
 * Otherwise the user is asked through CompileWarningDialog whether to go on, and the answer sets
 * Errors. Once the user has ticked the dialog's checkbox, IsPromptCompileWarning is false and a
 * translated warning goes to the host's warning window instead, leaving Errors untouched.
 * Configuration and Resource are the names the dialog displays.
 */
using SYRITIALib;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor
{
    [AppUI(Name = "TRCompileAgent"
          ,Type = typeof(ITRCompileAgent))]
    public class TRCompileAgent : ITRCompileAgent
                                , ISyritiaCompileExtension
                                , IAppChildren<ITRAgent>
                                , IDisposable
    {
        [AppResource]
        public IAppSession AppSession;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("MULTIPROGLogger")]
        public IMULTIPROGLogger Logger;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("Language")]
        public string Language;

        /// <summary>
        /// With no parent, OnCompile does nothing and Errors keeps the caller's value.
        /// </summary>
        private ITRAgent __AppParent;
        public ITRAgent AppParent
        {
            get
            {
                return __AppParent;
            }
            set
            {
                __AppParent = value;
            }
        }

        private string __Configuration;
        public string Configuration
        {
            get
            {
                return __Configuration;
            }
            set
            {
                __Configuration = value;
            }
        }

        private string __Resource;
        public string Resource
        {
            get
            {
                return __Resource;
            }
            set
            {
                __Resource = value;
            }
        }

        private string __ProcessorType;
        public string ProcessorType
        {
            get
            {
                return __ProcessorType;
            }
            set
            {
                __ProcessorType = value;
            }
        }

        /// <summary>
        /// Starts true; CompileWarningDialog sets it to false on close when its checkbox is ticked.
        /// </summary>
        private bool __IsPromptCompileWarning = true;
        public bool IsPromptCompileWarning
        {
            get
            {
                return __IsPromptCompileWarning;
            }
            set
            {
                __IsPromptCompileWarning = value;
            }
        }

        public void OnCompile(object Object
                             ,SyritiaCompileType CompileType
                             ,ref bool Errors)
        {
            if (__AppParent != null)
            {
                ITCD device = __AppParent.GetDevice();
                ISyritiaCompileExtension iosc = null;

                if (device != null)
                {
                    iosc = device.CompileObserver;
                }

                if (iosc != null)
                {
                    iosc.OnCompile(Object
                                  ,CompileType
                                  ,ref Errors);
                }
                else
                {
                    if (__IsPromptCompileWarning)
                    {
                        // The dialog applies its texts through ComponentResourceManager, which
                        // picks resources for the current UI culture, so the thread is switched to
                        // Language first.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(Language);
                        CompileWarningDialog dialog = AppSession.GetAppBean("CompileWarningDialog").GetValue<CompileWarningDialog>();
                        dialog.AppParent = this;
                        dialog.RenderUI();
                        // Shown modally over the form at the top of GUIStack; the call blocks
                        // until the dialog closes.
                        DialogResult result = dialog.ShowDialog(GUIStack.Peek());

                        // Only OK returns Yes; Cancel or closing the window sets Errors to true,
                        // replacing whatever value came in.
                        if (result == DialogResult.Yes)
                        {
                            Errors = false;
                        }
                        else
                        {
                            Errors = true;
                        }

                        // Drops the dialog's reference back to this agent after it has closed.
                        dialog.CloseUI();
                    }
                    else
                    {
                        // The template's {0} and {1} are filled with the parent agent's
                        // Configuration and Resource, and Errors is not changed on this path.
                        string template = LanguageHelper.Translate("${Frame.Observer.ControllerDeviceNULL}");
                        string expression = String.Format(template,
                            __AppParent.Configuration, __AppParent.Resource);
                        Logger.Warn(expression);
                    }
                }
            }
        }

        public void Dispose()
        {
            __AppParent = null;
            Language = null;
            Logger = null;
            GUIStack = null;
            LanguageHelper = null;
        }
    }
}
