/*
 * Builds the project's GSD root folder from the injected resource path, simulation flag and
 * product family, and creates that folder when it is missing. Initialization reads the three
 * injected fields, so they must be set before it runs. GSDRootPath only exposes the stored result
 * and has no setter.
 */
using System;
using System.IO;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;

namespace PelmeDor.Common.GSD.Project.Impl
{
    
    [AppConfig]
    public class GSDConfigurationImpl : IGSDConfiguration, IAppInitializable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        [AppResource("ResourcePath")]
        public string ResourcePath;
        
        [AppResource("IsSimulation")]
        public bool IsSimulation;
        
        [AppResource("ProductFamily")]
        public string ProductFamily;
        
        private string __GSDRootPath;
        [AppConfig(Name = "Project.GSDRootPath")]
        public string GSDRootPath
        {
            get
            {
                return __GSDRootPath;
            }
        }

        public void Initialization()
        {
            // Without a resource path the method returns early, and GSDRootPath stays null.
            if (string.IsNullOrEmpty(ResourcePath))
            {
                return;
            }
            // Example: ResourcePath C:\R in simulation with no family gives
            // C:\R\Sytavik\Simulation\GSD\GSD. With family F and no simulation it gives
            // C:\R\Sytavik\F\GSD.
            var rootPath = Path.Combine(ResourcePath, "Sytavik");
            var simPath = rootPath;
            if (IsSimulation)
            {
                simPath = Path.Combine(rootPath, "Simulation");
            }
            var familyPath = simPath;
            // A missing family is replaced by the GSD segment, which is why that path ends in GSD
            // twice.
            if (string.IsNullOrEmpty(ProductFamily))
            {
                familyPath = Path.Combine(simPath, "GSD");
            }
            else
            {
                familyPath = Path.Combine(simPath, ProductFamily);
            }
            var gsdRootPath = Path.Combine(familyPath, "GSD");
            // A failed creation is only logged, and the path is stored anyway, so GSDRootPath can
            // name a folder that does not exist.
            if (!Directory.Exists(gsdRootPath)) {
                try {
				    Directory.CreateDirectory(gsdRootPath);
                } catch (Exception e) {
                    log.Error(e, "无法创建项目的GSD根目录");
                }
            }
            __GSDRootPath = gsdRootPath;
        }
    }
}
