/*
 * Each test builds a CommonApp, adds a CPU through the routes and checks what follows: the host's
 * system variable group, the stored system variable records, the XML the compile writers produce,
 * and the observers that veto edits. The observer tests run inside AnswerMessageBoxes, which
 * closes any modal message box a Windows Forms timer finds and records its caption and text.
 * Observe copies the host variable's IEC address into the token before it calls the observer.
 * AddCpu sets the CPU field, so a test that reads CPU has to call AddCpu first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PelmeDor.Common.Builder;
using PelmeDor.Common.XML;
using Host;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Observers;
using PelmeDor.Common.Service;
using SYRITIALib;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 008 PelmeDor.Common.SystemVariables: the system variables a CPU gets, as global variables
    /// of the host resource, and the edits of them that the variable observer refuses.
    /// </summary>
    public class SystemVariablesTests : IDisposable
    {
        /// <summary>
        /// A new app for each test, disposed in Dispose.
        /// </summary>
        private readonly CommonApp App = new CommonApp();

        /// <summary>
        /// Id of the CPU added by AddCpu; null until AddCpu runs.
        /// </summary>
        private string CPU;

        /// <summary>
        /// A CPU added from the P600 catalogue gets its system variable group (022's DataLinkCPUAAService).
        /// </summary>
        private VariableGroup AddCpu()
        {
            // After the add, GetDevice is read back for the id, and the host group is looked up by
            // its fixed name.
            App.Call("/Business/CPU/AddDeviceByName", "PU620");
            CPU = ((JToken)App.Call("/CPU/GetDevice")).Value<string>("Id");
            return App.Resource.Variables.Groups.Item("PLC_System_Variables");
        }

        [Fact]
        public void SystemVariablesAreCreatedWithACpu()
        {
            VariableGroup group = AddCpu();

            // The List order is asserted, so the three variables must be created in this order.
            Assert.Equal(new[] { "SYS_RUN", "SYS_CYCLE_TIME", "SYS_USER_CODE" }, ((HostVariables)group.Variables).List.Select(v => v.Name));
            Assert.Equal("%MD2.4", group.Variables.Item("SYS_CYCLE_TIME").IecAddress);
            // The stored record is found by the id of the CPU's system group together with the
            // variable name, not through the host.
            JToken stored = (JToken)App.Call("/System/GetVariableByName", new JObject { ["ParentId"] = ((JToken)App.Call("/System/Variable/GetGroupByParentId", CPU)).Value<string>("Id"), ["Name"] = "SYS_RUN" });
            Assert.Equal("M2", stored.Value<string>("StorageArea"));
        }

        /// <summary>
        /// A P500 CPU's system variables lie where its memory map, which hands the PLC, MQTT and ModBus variables
        /// their addresses, hands out none.
        /// </summary>
        [Fact]
        public void SystemVariablesLieOutsideTheMemoryMap()
        {
            // Opens a separate P500 resource and reads its event client from the ServerClient
            // field, so the requests below go to that resource rather than to App's.
            IEventServerClient p500 = AddInHost.Field<IEventServerClient>(App.Open("Resource3", "P500"), "ServerClient");
            AddInHost.Request(p500, "/Business/CPU/AddCPUByName", "P500");
            string cpu = ((JToken)AddInHost.Request(p500, "/CPU/GetCPU")).Value<string>("Id");
            JArray blocks = (JArray)AddInHost.Request(p500, "/Memory/GetBlockListByDataId", cpu);
            JArray variables = (JArray)AddInHost.Request(p500, "/System/GetVariableList", ((JToken)AddInHost.Request(p500, "/System/Variable/GetGroupByParentId", cpu)).Value<string>("Id"));

            // All three system variables must be present before the overlap check, so an empty
            // list cannot pass it.
            Assert.Equal(3, variables.Count);
            foreach (JToken v in variables)
                Assert.DoesNotContain(blocks, b => b.Value<string>("StorageArea") == v.Value<string>("StorageArea")
                    && b.Value<int>("StartIndex") <= v.Value<int>("AddrOffset") * 8 && v.Value<int>("AddrOffset") * 8 < b.Value<int>("StartIndex") + b.Value<int>("Size"));
        }

        [Fact]
        public void SystemVariablesAreWrittenAtCompile()
        {
            AddCpu();
            XmlDocument doc = new XmlDocument();
            XmlElement cpu = doc.CreateElement("CPU");

            // The writer returns the nodes without attaching them, so each one is appended to the
            // CPU element here.
            JArray list = App.Bean<ISystemVariableBuilder>("SystemVariableBuilder").GetVariableList(CPU);
            App.Bean<ISystemVariableXmlWriter>("SystemVariableXmlWriter").ToNode(doc, cpu, list).ForEach(node => cpu.AppendChild(node));

            // VAR elements are sorted by their slot attribute as text, and each is shown as name
            // and mode, the written data type.
            Assert.Equal("SYS_RUN,BOOL SYS_CYCLE_TIME,UDINT SYS_USER_CODE,UINT",
                string.Join(" ", cpu.SelectNodes("VAR").Cast<XmlElement>().OrderBy(v => v.GetAttribute("slot")).Select(v => v.GetAttribute("name") + "," + v.GetAttribute("mode"))));
        }

        /// <summary>
        /// Each row breaks exactly one of name, data type or address, and expects that fault's
        /// message.
        /// </summary>
        [Theory]
        [InlineData("SYS_RUNNING", "BOOL", "%MX0.0", "${SystemVariables.Observer.VariableNameError}")]
        [InlineData("SYS_RUN", "INT", "%MX0.0", "${SystemVariables.Observer.DataTypeError}")]
        [InlineData("SYS_RUN", "BOOL", "%MX9.0", "${SystemVariables.Observer.AddressError}")]
        public void AForbiddenEditIsRefusedWithItsMessage(string name, string dataType, string address, string message)
        {
            Variable variable = AddCpu().Variables.Item("SYS_RUN");
            // A fresh variable in the same collection and group, carrying only the edited name,
            // type and address.
            Variable edited = new HostVariable((HostVariables)variable.Parent, variable.Group) { Name = name, DataType = dataType, IecAddress = address };
            bool cancel = false;

            // cancel is a local, so the lambda can pass it by ref to Observe.
            List<string> shown = AnswerMessageBoxes(() => Observe(variable, edited, ref cancel));

            Assert.True(cancel);
            // Exactly one box is expected, with the translated warning caption before the
            // translated message.
            Assert.Equal(new[] { Text("${SystemVariables.MessageType.Warning}") + ": " + Text(message) }, shown);
        }

        [Fact]
        public void AnAllowedEditIsSaved()
        {
            Variable variable = AddCpu().Variables.Item("SYS_USER_CODE");
            // Name, type and address stay as they were; only OPC and Comment change, and Comment
            // is stored as Description.
            Variable edited = new HostVariable((HostVariables)variable.Parent, variable.Group) { Name = variable.Name, DataType = variable.DataType, IecAddress = variable.IecAddress, OPC = true, Comment = "Alarm code" };
            bool cancel = false;

            Assert.Empty(AnswerMessageBoxes(() => Observe(variable, edited, ref cancel)));

            Assert.False(cancel);
            JToken token = (JToken)App.Call("/CALVOMEX/GetVariableById", variable.Id);
            // The host variable's DataId leads to the stored system variable record.
            JToken stored = (JToken)App.Call("/System/GetVariable", token.Value<string>("DataId"));
            Assert.Equal(new object[] { true, "Alarm code" }, new object[] { stored.Value<bool>("OPC"), stored.Value<string>("Description") });
        }

        [Fact]
        public void TheGroupTakesANewNameButNotOneInUse()
        {
            VariableGroup group = AddCpu();
            // A user group that already holds the name Alarms.
            App.Call("/CALVOMEX/AddGroup", new JObject { ["DataId"] = "Alarms1", ["Name"] = "Alarms", ["Category"] = "User" });
            JToken token = (JToken)App.Call("/CALVOMEX/GetGroupByName", group.Name);
            ISystemVariableGroupObserver observer = App.Bean<ISystemVariableGroupObserver>("SystemVariableGroupObserver");
            bool cancel = false;
            VariableGroup taken = new HostVariableGroup((HostVariableGroups)group.Parent) { Name = "Alarms" };

            Assert.Equal(new[] { Text("${SystemVariables.MessageType.Warning}") + ": " + Text("${SystemVariables.Observer.VariableGroupNameRepeat}") },
                AnswerMessageBoxes(() => observer.BeforeChange(token, ref taken, ref cancel)));
            Assert.True(cancel);

            // Reset before the second call so that a false afterwards comes from the rename alone.
            cancel = false;
            VariableGroup renamed = new HostVariableGroup((HostVariableGroups)group.Parent) { Name = "PLC_Status" };
            Assert.Empty(AnswerMessageBoxes(() => observer.BeforeChange(token, ref renamed, ref cancel)));
            Assert.False(cancel);
            // The accepted rename reaches the stored system group of the CPU.
            Assert.Equal("PLC_Status", ((JToken)App.Call("/System/Variable/GetGroupByParentId", CPU)).Value<string>("Name"));
        }

        /// <summary>
        /// A text in the add-in's language (Sytavik\Data\Languages, loaded at the add-in's first start).
        /// </summary>
        private string Text(string key) => App.Bean<TorvoLin.ILanguageHelper>("LanguageHelper").Translate(key);

        /// <summary>
        /// What a plug-in's variable observer does before the host changes a global variable.
        /// </summary>
        private void Observe(Variable variable, Variable edited, ref bool cancel)
        {
            JToken token = (JToken)App.Call("/CALVOMEX/GetVariableById", variable.Id);
            // Guards that the host variable really belongs to the system variable category.
            Assert.Equal("SystemVariable", token.Value<string>("Category"));
            // The host's current IEC address goes into the token as Address before the observer
            // sees it.
            token["Address"] = variable.IecAddress;
            App.Bean<ISystemVariableObserver>("SystemVariableObserver").BeforeChange(token, ref edited, ref cancel);
        }

        /// <summary>
        /// Closes each message box the action shows; returns "caption: text" of each.
        /// </summary>
        internal static List<string> AnswerMessageBoxes(Action action)
        {
            List<string> shown = new List<string>();
            // A Windows Forms timer ticks on the UI thread's message loop, which keeps running
            // while a modal box blocks the action, so the ticks can close it.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // A form that another thread opens meanwhile changes the list: the next tick looks again.
                    List<Form> boxes;
                    // Enumerating OpenForms throws if the collection changes meanwhile; that tick
                    // gives up and the next one tries again.
                    try { boxes = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Name.Contains("MessageBox")).ToList(); }
                    catch (InvalidOperationException) { return; }
                    foreach (Form form in boxes)
                    {
                        // The text is read from the box's non-public msgbox_text field by
                        // reflection.
                        string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        shown.Add(form.Text + ": " + text);
                        // Closing the box ends its modal loop and lets the action go on.
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            // After the action returns the timer is disposed; an action that showed no box gives
            // an empty list.
            return shown;
        }

        public void Dispose()
        {
            // Closes the app this test created.
            App.Dispose();
        }
    }
}
