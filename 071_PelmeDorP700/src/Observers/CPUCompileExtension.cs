/*
 * Generates the CPU device configuration when a project is compiled. The ProfiNet compile step
 * runs first and shares the error flag with this one. The CPU configuration is written as XML only
 * if that step reports no errors. The DP template file list is deleted before the XML is saved and
 * copied again after it. The build logger gets a message before and after the write. Every
 * collaborator, including the resource folder, is injected into a public field by resource name.
 */
using System;
using System.Xml;

using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config.Local;


using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Observers
{
    [AppConfigAttribute(Names = new string[] { "CPUCompileExtension" }, Types = new Type[] { typeof(ICPUCompileExtension) })]
    public class CPUCompileExtension : ICPUCompileExtension
    {
        [AppResource("DPTemplateConfigCompileExtension")]
        public PelmeDor.Common.Observers.IDPTemplateConfigCompileExtension DPTemplateConfigCompileExtension;

        [AppResource("CPUXmlWriter")]
        public PelmeDor.P700.XML.ICPUXmlWriter CPUXmlWriter;

        [AppResource("CPUBuilder")]
        public PelmeDor.P700.Builder.ICPUBuilder CPUBuilder;

        [AppResource("MULTIPROGLogger")]
        public PelmeDor.IMULTIPROGLogger MULTIPROGLogger;

        [AppResource("ResourcePath")]
        public String ResourcePath;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("ProfiNetCPUCompileExtension")]
        public PelmeDor.Common.Observers.IProfiNetCPUCompileExtension ProfiNetCPUCompileExtension;

        public void OnCompile(Object Object, SyritiaCompileType CompileType, ref bool Errors)
        {
            var CompilingStr = LanguageHelper.Translate("${P700.Observer.CPU.DeviceConfigurationCompiling}");
            var CompiledDeviceConfigurationStr = LanguageHelper.Translate("${P700.Observer.CPU.DeviceConfigurationCompiled}");

            // ProfiNet runs first and writes into the same ref flag, so any error it reports skips
            // the whole CPU write below.
            ProfiNetCPUCompileExtension.OnCompile(Object, CompileType, ref Errors);

            if (Errors)
            {
                // nop
            }
            else
            {
                MULTIPROGLogger.Build(CompilingStr);

                // Deletion comes before the save and copying comes after it, so the template files
                // are refreshed around the new XML file.
                DPTemplateConfigCompileExtension.DeleteTemplateFileList();

                var path = System.IO.Path.Combine(ResourcePath, "truboot.xml");

                // 获取CPU配置
                var cpu = CPUBuilder.GetCPU();

                // 转换为XML文件
                XmlDocument document = new XmlDocument();
                document.CreateXmlDeclaration("1.0", "UTF-8", null);
                // A null parent makes ToNode build the top-level node, which is then appended as
                // the document's single root element.
                XmlNode node = CPUXmlWriter.ToNode(document, null, cpu);
                document.AppendChild(node);

                // Save overwrites any existing truboot.xml in the resource folder.
                document.Save(path);

                DPTemplateConfigCompileExtension.CopyTemplateFileList();

                MULTIPROGLogger.Build(CompiledDeviceConfigurationStr);
            }
        }

        // Drops the builder, writer, translator and logger references, so OnCompile must not be
        // called after Dispose.
        public void Dispose()
        {
            CPUBuilder = null;
            CPUXmlWriter = null;
            LanguageHelper = null;
            MULTIPROGLogger = null;
        }
    }
}
