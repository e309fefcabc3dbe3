/*
 * Holds up to three JSON descriptions of one channel group (a first one, a user-set one and a
 * second one) and derives from them what to display and a translated configuration state.
 * Assigning User moves the previous User into UserBackUp and clears First and Second, so a new
 * user choice starts without old comparison data. First and Second can then be set again through
 * their own setters. DisplayMember and GetState read the fields directly and choose their source
 * by null checks.
 */
using Mimevan.Tools;
using Newtonsoft.Json.Linq;
using ValriNia.Common;
using ValriNia.P500.GUI;
namespace ValriNia.P500
{
    public class ChannelGroupContainer
    {
        private JToken __First;

        public Newtonsoft.Json.Linq.JToken First {
            get {
                return __First;
            }
            set {
                __First = value;
            }
        }

        private JToken __UserBackUp;

        public Newtonsoft.Json.Linq.JToken UserBackUp {
            get {
                return __UserBackUp;
            }
            set {
                __UserBackUp = value;
            }
        }

        private JToken __User;

        public Newtonsoft.Json.Linq.JToken User {
            get {
                return __User;
            }
            // Order matters: the old User is saved before it is replaced. Assigning the same token
            // again still copies it into UserBackUp and clears First and Second.
            set {
                __UserBackUp = __User;
                __User = value;
                __Second = null;
                __First = null;
            }
        }

        private JToken __Second;

        public Newtonsoft.Json.Linq.JToken Second {
            get {
                return __Second;
            }
            set {
                __Second = value;
            }
        }

        /// <summary>
        /// Precedence is Second, then User, then First; the result is null only when all three are
        /// null.
        /// </summary>
        public JToken DisplayMember {
            get {
                if (__Second != null) {
                    return __Second;
                } else if (__User != null) {
                    return __User;
                } else {
                    return __First;
                }
            }
        }

        /// <summary>
        /// Returns null when User, First and Second are all null. With only Second set the state is
        /// NotConfigured, and with no Second it is NoExist. Otherwise the ModuleTypeName strings of
        /// (User, else First) and Second decide: "A" against "A" gives Configured, "A" against "B"
        /// gives NoMatch, and two missing names compare equal.
        /// </summary>
        public string GetState()
        {
            string state = null;
            string noExist = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.NoExist}");
            string notConfigured = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.NotConfigured}");
            string configured = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.Configured}");
            string noMatch = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.IO.NoMatch}");

            JToken userFirst = null;
            if (__User != null) {
                userFirst = __User;
            } else {
                userFirst = __First;
            }
            JToken userSecond = __Second;
            if (userSecond == null) {
                if (userFirst != null) {
                    state = noExist;
                }
            } else {
                if (userFirst == null) {
                    state = notConfigured;
                } else {
                    string firstDeviceName = userFirst.Value<string>("ModuleTypeName");
                    string secondDeviceName = userSecond.Value<string>("ModuleTypeName");
                    if (firstDeviceName == secondDeviceName) {
                        state = configured;
                    } else {
                        state = noMatch;
                    }
                }
            }

            return state;
        }


        public IOPanel iOPanel;
    }
}
