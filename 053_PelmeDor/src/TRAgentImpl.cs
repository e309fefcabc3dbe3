/*
 * Wraps one ITRInstance with the configuration, resource and processor type it belongs to, which
 * TRAgentManagerImpl sets when it adds an instance. Open, Close, Category, GetExplorer and
 * GetDevice pass through to that instance. A compile agent is taken from the session on first use
 * and given the same three values. Close closes the instance and disposes the compile agent,
 * clearing both.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor
{
    [AppUI(Name = "TRAgent", Type = typeof(ITRAgent))]
    public class TRAgentImpl : ITRAgent
    {
        #region ITRAgent Members (private)

        private string __Configuration;
        private string __Resource;
        private string __ProcessorType;

        private ITRInstance __TR;

        private ITRCompileAgent __CompileAgent;

        [AppResource]
        public IAppSession AppSession;
        #endregion

        #region ITRAgent Members (public)

        public string Configuration
        {
            get { return __Configuration; }
            set { __Configuration = value; }
        }

        public string Resource
        {
            get { return __Resource; }
            set { __Resource = value; }
        }

        public string ProcessorType
        {
            get { return __ProcessorType; }
            set { __ProcessorType = value; }
        }
        #endregion

        #region ITRInstance Members (public)

        public string Category
        {
            // Like GetExplorer and GetDevice, this reads the wrapped instance directly, so it
            // throws when TR is null, as it is after Close.
            get { return __TR.Category; }
        }

        public ITRInstance TR
        {
            get { return __TR; }
            set { __TR = value; }
        }

        public ITRCompileAgent CompileAgent
        {
            get
            {
                // Created lazily from the "TRCompileAgent" bean. The three values are copied at
                // this moment, so later changes to Configuration, Resource or ProcessorType do not
                // reach a compile agent that already exists.
                if (__CompileAgent == null)
                {
                    __CompileAgent = AppSession.GetAppBean("TRCompileAgent").GetValue<ITRCompileAgent>();
                    __CompileAgent.AppParent = this;
                    __CompileAgent.Configuration = __Configuration;
                    __CompileAgent.Resource = __Resource;
                    __CompileAgent.ProcessorType = __ProcessorType;
                }
                return __CompileAgent;
            }
        }

        public void Open()
        {
            // Open on an agent without an instance does nothing.
            if (__TR != null)
            {
                __TR.Open();
            }
        }

        public void Close()
        {
            if (__TR != null)
            {
                __TR.Close();
                __TR = null;
            }

            if (__CompileAgent != null)
            {
                __CompileAgent.Dispose();
                __CompileAgent = null;
            }
        }

        public Control GetExplorer()
        {
            return __TR.GetExplorer();
        }

        public ITCD GetDevice()
        {
            return __TR.GetDevice();
        }

        #endregion
    }
}
