/*
 * Writes the CPU configuration to truboot.xml under ResourcePath during a compile. It logs a start
 * message and lets the MQTT compile extension run its before-step. It then turns the JSON tree
 * from the CPU builder into an XML document and saves it. Last, it runs the MQTT extension's
 * compile step and logs completion, so that step sees the file already written.
 */
using SYRITIALib;
using System;
using System.Xml;
using PelmeDor.P500.Builder;
using PelmeDor.P500.XML;
using PelmeDor.Common.Observers;
using TorvoLin;
using System.IO;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

namespace PelmeDor.P500.Observers
{
    [AppConfig(Name = "CPUCompileExtension", Type = typeof(ICPUCompileExtension))]
    public class CPUCompileExtension : ICPUCompileExtension
    {
        /// <summary>
        /// Every AppResource field names the resource it takes; none of them is assigned inside
        /// this class.
        /// </summary>
        [AppResource("CPUXmlWriter")]
        public ICPUXmlWriter CPUXmlWriter;

        [AppResource("CPUBuilder")]
        public ICPUBuilder CPUBuilder;

        [AppResource("SytavikMQTTCompileExtension")]
        public ISytavikMQTTCompileExtension SytavikMQTTCompileExtension;

        [AppResource("MULTIPROGLogger")]
        public IMULTIPROGLogger MULTIPROGLogger;

        [AppResource("ResourcePath")]
        public string ResourcePath;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public void OnCompile(object Object, SyritiaCompileType CompileType, ref bool Errors)
        {
            string startMessage = LanguageHelper.Translate("${P500.CPU.Observer.DeviceConfigurationCompiling}");
            string compileEndMessage = LanguageHelper.Translate("${P500.CPU.Observer.DeviceConfigurationCompiled}");

            MULTIPROGLogger.Build(startMessage);

            //编译前

            SytavikMQTTCompileExtension.BeforeCompile();

            // The file name is fixed, so each compile overwrites the previous truboot.xml in the
            // same folder.
            string outputFileName = Path.Combine(ResourcePath, "truboot.xml");

            JToken resultTree = CPUBuilder.GetCPU();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            // The writer gets a null parent, so the node it returns becomes the document root; an
            // XmlDocument accepts only one root element.
            XmlNode node = CPUXmlWriter.ToNode(xmlDocument, null, resultTree);
            xmlDocument.AppendChild(node);
            xmlDocument.Save(outputFileName);

            //编译后

            SytavikMQTTCompileExtension.OnCompile();

            MULTIPROGLogger.Build(compileEndMessage);
        }

        /// <summary>
        /// Drops the injected service references, so OnCompile after Dispose would hit a null
        /// reference at its first Translate call.
        /// </summary>
        public void Dispose()
        {
            CPUBuilder = null;
            CPUXmlWriter = null;
            SytavikMQTTCompileExtension = null;
            LanguageHelper = null;
            MULTIPROGLogger = null;
        }
    }
}
