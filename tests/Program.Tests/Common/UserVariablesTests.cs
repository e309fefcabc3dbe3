/*
 * Builds the user variable list after AddProgram and writes it into a CPU element with the XML
 * writer, as a compile does, then checks the XML. Global variables appear under VARIABLE/GLOBLE
 * grouped by group name, and program-instance variables appear under VARIABLE/LOCAL grouped by
 * instance.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Builder;
using PelmeDor.Common.XML;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 020 PelmeDor.Common.UserVariables: the user variable lists a plug-in's CPU builder and XML
    /// writer put into the controller XML at compile.
    /// </summary>
    public class UserVariablesTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        [Fact]
        public void UserVariablesAreWrittenAtCompile()
        {
            App.AddProgram();
            JToken list = App.Bean<IUserVariableListBuilder>("UserVariableListBuilder").GetVariableList();
            XmlDocument doc = new XmlDocument();
            XmlElement cpu = doc.CreateElement("CPU");
            // Here ToNode returns a single node, which the test appends to cpu.
            cpu.AppendChild(App.Bean<IUserVariableListXmlWriter>("UserVariableListXmlWriter").ToNode(doc, cpu, list));

            // This test does not add Group1 or its INT variable Counter, so they come from the
            // project that CommonApp or AddProgram sets up.
            XmlElement counter = (XmlElement)cpu.SelectSingleNode("VARIABLE/GLOBLE/GROUP[@name='Group1']/channel");
            Assert.Equal("Counter", counter.GetAttribute("name"));
            Assert.Equal("INT", counter.GetAttribute("mode"));
            // The first child of the Main1 local group is expected to be Speed, under its dotted
            // instance name.
            XmlElement speed = (XmlElement)cpu.SelectSingleNode("VARIABLE/LOCAL/GROUP[@name='Main1']/*");
            Assert.Equal("Main1.Speed", speed.GetAttribute("name"));
        }

        public void Dispose()
        {
            App.Dispose();
        }
    }
}
