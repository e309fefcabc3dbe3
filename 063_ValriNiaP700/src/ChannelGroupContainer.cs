/*
 * Holds up to three JSON versions of the module in one grid slot: First is loaded from the saved
 * device configuration, User is the user's pick (the pick before it stays in UserBackUp), and
 * Second comes from a hardware scan. Setting User clears First and Second. DisplayMember then
 * chooses which version is shown and saved. GetState compares the configured version (User, else
 * First) with the scanned one and returns translated status text. The container also carries the
 * slot's two channel list panels.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700
{
    public class ChannelGroupContainer
    {
        private JToken __First;
        public JToken First
        {
            get { return __First; }
            set { __First = value; }
        }
        private JToken __UserBackUp;
        public JToken UserBackUp
        {
            get { return __UserBackUp; }
            set { __UserBackUp = value; }
        }
        private JToken __User;
        public JToken User
        {
            get { return __User; }
            set
            {
                // The replaced pick goes to UserBackUp. Clearing First and Second leaves
                // DisplayMember and GetState seeing only the new pick, or nothing when it is set
                // to null.
                __UserBackUp = __User;
                __User = value;
                __Second = null;
                __First = null;
            }
        }
        private JToken __Second;
        public JToken Second
        {
            get { return __Second; }
            set { __Second = value; }
        }
        public JToken DisplayMember
        {
            get
            {
                // Priority is Second, then User, then First. For example, a row loaded with First
                // that later gets a scan result in Second displays the scanned module.
                if (__Second != null)
                {
                    return __Second;
                }
                else if (__User != null)
                {
                    return __User;
                }
                else
                {
                    return __First;
                }
            }
        }
        public IChannelListEditingControl DefaultChannelListPanel;
        public IChannelListEditingControl AI710ChannelListPanel;
        public string GetState()
        {
            string result = null;

            string channel_nonexist = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.NoExist}");
            string channel_nonconfigured = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.NotConfigured}");
            string channel_configured = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.Configured}");
            string channel_nomatch = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.IO.NoMatch}");

            // On the configured side, the user's pick outranks the loaded module.
            JToken first = null;
            if (__User != null)
            {
                first = __User;
            }
            else
            {
                first = __First;
            }
            JToken second = __Second;
            // With neither a scan result nor a configuration, result stays null and the state cell
            // is blank.
            if (second == null)
            {
                //远程硬件模块无扩展模块
                if (first != null)
                {
                    result = channel_nonexist;
                }
            }
            else
            {
                //远程硬件模块有扩展模块
                if (first == null)
                {
                    //软件没有配置
                    result = channel_nonconfigured;
                }
                else
                {
                    //软件有配置
                    string firstChannelGroupModuleType = first.Value<string>("ModuleTypeName");
                    string secondChannelGroupModuleType = second.Value<string>("ModuleTypeName");
                    // Plain string equality, so two missing ModuleTypeName values count as a
                    // match.
                    if (firstChannelGroupModuleType == secondChannelGroupModuleType)
                    {
                        result = channel_configured;
                    }
                    else
                    {
                        result = channel_nomatch;
                    }
                }
            }

            return result;
        }
    }
}
