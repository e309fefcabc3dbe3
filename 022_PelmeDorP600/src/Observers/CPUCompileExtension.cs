/*
 * Generates the CPU device XML on each compile. The ProfiNet compile extension runs first, and
 * only if it reports no errors does the code continue. It then takes the device description as
 * JSON from the CPU builder, turns it into an XML node through the CPU XML writer, and saves it as
 * truboot.xml under the resource path. A start message and a finish message are logged around
 * this. Initialization must run before OnCompile, because it caches those two messages.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using System.Xml;
using TorvoLin;
using System.IO;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Observers
{
    /// <summary>
    /// CPU编译扩展
    /// </summary>
    [AppConfig(Name = "CPUCompileExtension", Type = typeof(ICPUCompileExtension))]
    public class CPUCompileExtension : ICPUCompileExtension, ISyritiaCompileExtension, System.IDisposable, IAppInitializable
    {
        [AppResource("CPUXmlWriter")]
        public XML.ICPUXmlWriter DeviceXmlWriter;
        [AppResource("CPUBuilder")]
        public PelmeDor.P600.Builder.ICPUBuilder DeviceBuilder;
        [AppResource("MULTIPROGLogger")]
        public IMULTIPROGLogger MULTIPROGLogger;
        [AppResource("ResourcePath")]
        public string ResourcePath;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("ProfiNetCPUCompileExtension")]
        public Common.Observers.IProfiNetCPUCompileExtension ProfiNetCPUCompileExtension;

        string BeginCompileText;
        string CompileFinishText;

        public void Initialization()
        {
            BeginCompileText = LanguageHelper.Translate("${P600.Observer.CPU.Compiling}");
            CompileFinishText = LanguageHelper.Translate("${P600.Observer.CPU.Compiled}");
        }

        /// <summary>
        /// 编译
        /// </summary>
        /// <param name="Object"></param>
        /// <param name="CompileType"></param>
        /// <param name="Errors"></param>
        public void OnCompile(object Object, SyritiaCompileType CompileType, ref bool Errors)
        {
            // The ProfiNet step shares the same Errors flag. If it sets the flag, no XML is
            // written and neither message is logged.
            ProfiNetCPUCompileExtension.OnCompile(Object, CompileType, ref Errors);
            if (Errors) return;
            MULTIPROGLogger.Build(BeginCompileText);
            // Example: a ResourcePath of C:\res gives C:\res\truboot.xml, and Save replaces any
            // file already there.
            string xmlPath = Path.Combine(ResourcePath, "truboot.xml");
            JToken deviceJToken = DeviceBuilder.GetDevice();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // The writer is given no parent node, and the node it returns is appended as the
            // document's root.
            XmlNode deviceNode = DeviceXmlWriter.ToNode(xmlDoc, null, deviceJToken);
            xmlDoc.AppendChild(deviceNode);
            xmlDoc.Save(xmlPath);
            MULTIPROGLogger.Build(CompileFinishText);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // OnCompile uses these fields, so Dispose is meant to be the last call on this object.
            DeviceBuilder = null;
            DeviceXmlWriter = null;
            LanguageHelper = null;
            MULTIPROGLogger = null;
        }
    }
}
