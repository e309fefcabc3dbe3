/*
 * Starts and stops the five host observers as one unit, always in the order project, project
 * structure, compile, variable, variable group.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using System;

namespace PelmeDor
{
    [AppConfig(Name = "TOManager"
              , Type = typeof(ITOManager))]
    public class TObManagerImpl : ITOManager
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TPObserver")]
        public ITPObserver ProjectObserver;

        [AppResource("TPCompileObserver")]
        public ITPCompileObserver CompileObserver;

        [AppResource("TRObserver")]
        public ITRObserver ProjectStructureObserver;

        [AppResource("TRVariableObserver")]
        public ITRVariableObserver VariableObserver;

        [AppResource("TRVGroupObserver")]
        public ITRVGroupObserver VariableGroupObserver;

        public void Advise()
        {
            log.Debug("注册监控器...");
            // If one Advise throws, the observers after it in this sequence stay unregistered.
            ProjectObserver.Advise();
            ProjectStructureObserver.Advise();
            CompileObserver.Advise();
            VariableObserver.Advise();
            VariableGroupObserver.Advise();
        }

        public void Unadvise()
        {
            log.Debug("注销监控器...");

            ProjectObserver.Unadvise();
            ProjectStructureObserver.Unadvise();
            // The compile observer's Unadvise also unregisters its TRCompileObserver.
            CompileObserver.Unadvise();
            VariableObserver.Unadvise();
            VariableGroupObserver.Unadvise();

            // After this the fields are null, so neither Advise nor Unadvise may be called again
            // on this instance.
            ProjectObserver = null;
            ProjectStructureObserver = null;
            CompileObserver = null;
            VariableObserver = null;
            VariableGroupObserver = null;
        }
    }
}
