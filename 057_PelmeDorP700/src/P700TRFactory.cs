/*
 * Creates P700 instances for the host. The constructor scans once, and each Generate call builds a
 * fresh application from that scan, fills its P700Configuration with the given parameters and the
 * host's shared services, and returns that application's P700TR bean.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using TorvoLin;

namespace PelmeDor.P700
{
    /// <summary>
    /// The P700 plug-in's factory (on P600TRFactory's pattern): scans once, then builds one
    /// application, configuration and P700TR for each host resource.
    /// </summary>
    public class P700TRFactory : ITRFactory
    {
        private IApplicationFactory ApplicationFactory;

        public P700TRFactory()
        {
            // The scan runs once per factory, and every Generate call reuses its result.
            this.ApplicationFactory = new AppScannerImpl().Scan();
        }

        public ITRInstance Generate(JToken param)
        {
            // A new application per call gives each instance its own session and beans, so
            // configurations never leak between instances.
            var application = ApplicationFactory.GenerateApplication();
            var appSession = application.AppSession;

            var config = appSession.GetAppBean("P700Configuration").GetValue<IP700Configuration>();
            // The parameter is deep-cloned, so later changes to the caller's token do not reach
            // this instance's configuration.
            config.Config = param.DeepClone();
            // These values come from the host TApp and are copied in before P700TR is fetched from
            // the session.
            config.UserRole = TAppManager.TApp.GetService<int>("UserRole");
            config.Language = TAppManager.TApp.GetService<string>("Language");
            config.LanguageHelper = TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");
            config.GUIStack = TAppManager.TApp.GetService<IGUIStack>("GUIStack");
            config.GUITask = TAppManager.TApp.GetService<IGUITask>("GUITask");
            config.LoggerGUI = TAppManager.TApp.GetService<ILoggerGUIProxy>("LoggerGUI");
            config.MULTIPROG = TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
            config.MULTIPROGLogger = TAppManager.TApp.GetService<IMULTIPROGLogger>("MULTIPROGLogger");
            // The P700's ModBus devices take their variables' memory from their storage areas.
            appSession.GetAppBean("ModBusConfiguration").GetValue<PelmeDor.Common.IModBusConfiguration>().UseStorageArea = true;

            return appSession.GetAppBean("P700TR").GetValue<P700TR>();
        }

        /// <summary>
        /// After the first Dispose the field is null, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (ApplicationFactory != null)
            {
                ApplicationFactory.Dispose();
                this.ApplicationFactory = null;
            }
        }
    }
}
