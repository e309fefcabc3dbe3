/*
 * Builds one P500 resource for each host request. The add-in's beans are scanned once; each
 * Generate call then creates a new application, fills its configuration bean and returns its
 * P500TR.
 */
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using TorvoLin;

namespace PelmeDor.P500
{
    /// <summary>
    /// The P500 controller plug-in's factory: one application a host resource, configured with the
    /// resource (param) and the add-in's services.
    /// </summary>
    public class P500TRFactory : ITRFactory
    {
        /// <summary>
        /// Scanned once when the factory is created, and shared by every Generate call until
        /// Dispose.
        /// </summary>
        private IApplicationFactory ApplicationFactory = new AppScannerImpl().Scan();

        public ITRInstance Generate(JToken param)
        {
            var appSession = ApplicationFactory.GenerateApplication().AppSession;
            var config = appSession.GetAppBean("P500Configuration").GetValue<IP500Configuration>();
            // A deep copy, so later edits to the caller's token do not reach this application's
            // configuration.
            config.Config = param.DeepClone();
            // The remaining settings come from the host application's services, and all of them
            // are filled in before the P500TR bean is fetched below.
            config.UserRole = TAppManager.TApp.GetService<int>("UserRole");
            config.Language = TAppManager.TApp.GetService<string>("Language");
            config.LanguageHelper = TAppManager.TApp.GetService<ILanguageHelper>("LanguageHelper");
            config.GUIStack = TAppManager.TApp.GetService<IGUIStack>("GUIStack");
            config.LoggerGUI = TAppManager.TApp.GetService<ILoggerGUIProxy>("LoggerGUI");
            config.MULTIPROG = TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
            config.MULTIPROGLogger = TAppManager.TApp.GetService<IMULTIPROGLogger>("MULTIPROGLogger");
            return appSession.GetAppBean("P500TR").GetValue<P500TR>();
        }

        public void Dispose()
        {
            // After Dispose the field is null, so this factory cannot generate any more resources.
            ApplicationFactory?.Dispose();
            ApplicationFactory = null;
        }
    }
}
