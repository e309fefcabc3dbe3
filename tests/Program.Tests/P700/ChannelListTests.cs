using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.GUI;
using PelmeDor.P700.Service;
using Xunit;

namespace Program.Tests.P700
{
    public class ChannelListTests
    {
        /// <summary>
        /// A DI710 added to the local IO from the catalogue, as its node's add dialog adds it, named as the local IO's modules
        /// read from the device are (A00_IOC_...); its channel list, as its node's Channels item opens it: a channel's type
        /// shows its name, its list opened and left with Escape keeps the channel's type, and Save stores the dialog's edits.
        /// An AI710's channel list likewise, a channel set to 0-10 V: its type list left by a click elsewhere keeps its type.
        /// </summary>
        [Fact]
        public void ChannelEditsAreSavedAfterTheirTypeListsAreLeftWithoutAPick()
        {
            using (var host = new AddInHost("P700"))
            {
                JToken loc = LocalIO(host);
                Add(host, loc, "DI710");
                Assert.NotNull(host.Resource.Variables.Item("A00_IOC_DI710_01_CH01"));
                JToken module = host.Request<JArray>("/ChannelGroupView/GetGroupList", loc.Value<string>("Id")).Single();

                var form = host.Bean<DefaultChannelListPageForm>("DefaultChannelListPageForm");
                form.Tag = module;
                form.Show();
                var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
                Assert.Equal("Not configurable", grid.Rows[0].Cells[2].FormattedValue);
                grid.Rows[1].Cells[3].Value = true;
                grid.CurrentCell = grid.Rows[0].Cells[2];
                grid.BeginEdit(true);
                grid.CancelEdit();
                grid.EndEdit();
                ((Button)form.Controls.Find("saveBtn", true).Single()).PerformClick();

                JArray channels = host.Request<JArray>("/ChannelView/GetChannelList", module.Value<string>("Id"));
                Assert.Equal(new[] { "0", "0" }, channels.Take(2).Select(c => c.Value<string>("ChannelType")));
                Assert.True(channels[1].Value<bool>("OPC"));

                Add(host, loc, "AI710");
                module = host.Request<JArray>("/ChannelGroupView/GetGroupList", loc.Value<string>("Id")).Single(m => m.Value<string>("ModuleType") == "5");
                channels = host.Request<JArray>("/ChannelView/GetChannelList", module.Value<string>("Id"));
                channels[0]["ChannelId"] = channels[0]["Id"];
                channels[0]["ChannelType"] = "3";
                host.Request("/Business/Channel/UpdateChannelList", new JArray(channels[0]));
                var ai = host.Bean<AI710ChannelListPageForm>("AI710ChannelListPageForm");
                ai.Tag = module;
                ai.Show();
                grid = (DataGridView)ai.Controls.Find("dataGridView", true).Single();
                Assert.Equal("0-10 V", grid.Rows[0].Cells[2].FormattedValue);
                grid.CurrentCell = grid.Rows[0].Cells[2];
                grid.BeginEdit(true);
                grid.CurrentCell = grid.Rows[0].Cells[0];
                ((Button)ai.Controls.Find("saveBtn", true).Single()).PerformClick();
                Assert.Equal("3", host.Request<JArray>("/ChannelView/GetChannelList", module.Value<string>("Id"))[0].Value<string>("ChannelType"));
            }
        }

        /// <summary>
        /// An AI730 added to the local IO from the catalogue, as its node's add dialog adds it; its range page, as its node's
        /// Channels item opens it: a channel's range picked from its list takes that range's limits, a lower limit too large for
        /// a whole number takes back the range's lower bound, a lower limit typed and the upper one emptied (as Mono leaves it,
        /// "") takes back the range's upper bound, Save stores them, and the compile writes them to truboot.xml.
        /// </summary>
        [Fact]
        public void ARangePickedOnAnAI730sRangePageIsSavedAndCompiledToTruboot()
        {
            using (var host = new AddInHost("P700"))
            {
                JToken loc = LocalIO(host);
                Add(host, loc, "AI730");
                JToken module = host.Request<JArray>("/ChannelGroupView/GetGroupList", loc.Value<string>("Id")).Single();

                var form = host.Bean<RangeChannelListPageForm>("RangeChannelListPageForm");
                form.Tag = module;
                form.Show();
                var grid = (DataGridView)form.Controls.Find("dataGridView", true).Single();
                Assert.Equal(8, grid.Rows.Count);
                Assert.Equal("4-20 mA", grid.Rows[1].Cells[2].FormattedValue);
                grid.CurrentCell = grid.Rows[1].Cells[2];
                grid.BeginEdit(true);
                var ranges = (DataTable)((DataGridViewComboBoxCell)grid.CurrentCell).DataSource;
                ((ComboBox)grid.EditingControl).SelectedIndex = ranges.Rows.IndexOf(ranges.Select().Single(r => (string)r["Value"] == "1"));
                grid.EndEdit();
                Assert.Equal(new object[] { "0", "20", "mA" }, new[] { grid.Rows[1].Cells[3].Value, grid.Rows[1].Cells[4].Value, grid.Rows[1].Cells[5].Value });
                grid.Rows[1].Cells[3].Value = "99999999999";
                Assert.Equal("0", grid.Rows[1].Cells[3].Value);
                grid.Rows[1].Cells[3].Value = "5";
                grid.Rows[1].Cells[4].Value = "";
                Assert.Equal(new object[] { "5", "20" }, new[] { grid.Rows[1].Cells[3].Value, grid.Rows[1].Cells[4].Value });
                ((Button)form.Controls.Find("saveBtn", true).Single()).PerformClick();

                bool errors = false;
                host.TR.GetDevice().CompileObserver.OnCompile(host.Project, SYRITIALib.SyritiaCompileType.syritiaCtMake, ref errors);
                Assert.False(errors);
                var channels = XDocument.Load(Path.Combine(host.ResourcePath, "truboot.xml")).Descendants("AI")
                    .Single(m => (string)m.Attribute("name") == "AI730").Elements("channel").ToList();
                Assert.Equal(new[] { "1", "5", "20" }, new[] { "type", "lower", "upper" }.Select(a => (string)channels[1].Attribute(a)));
                Assert.Equal(new[] { "2", "4", "20" }, new[] { "type", "lower", "upper" }.Select(a => (string)channels[0].Attribute(a)));
            }
        }

        /// <summary>
        /// An AI710 added to the local IO from the catalogue, as its node's add dialog adds it: a channel's fault flag variable
        /// is a global variable of the resource too, the one that a rename of its channel looks up.
        /// </summary>
        [Fact]
        public void AnAI710ChannelsFaultFlagIsAGlobalVariable()
        {
            using (var host = new AddInHost("P700"))
            {
                JToken loc = LocalIO(host);
                Add(host, loc, "AI710");
                JToken module = host.Request<JArray>("/ChannelGroupView/GetGroupList", loc.Value<string>("Id")).Single();
                string channelId = host.Request<JArray>("/ChannelView/GetChannelList", module.Value<string>("Id"))[0].Value<string>("Id");
                JToken flag = host.Request<JToken>("/ChannelStatusVariable/GetVariableByParentId", channelId);
                Assert.NotNull(host.Request<JToken>("/CALVOMEX/GetVariableByDataId", flag.Value<string>("Id")));
                Assert.NotNull(host.Resource.Variables.Item(flag.Value<string>("Name")));
            }
        }

        /// <summary>
        /// A DI710 added to the local IO from the catalogue: a channel's name, OPC and description changed through the channel
        /// service's UpdateChannel2 are its global variable's too, in the add-in and in the host.
        /// </summary>
        [Fact]
        public void AChannelsNameOPCAndDescriptionChangedAreItsGlobalVariables()
        {
            using (var host = new AddInHost("P700"))
            {
                JToken loc = LocalIO(host);
                Add(host, loc, "DI710");
                JToken module = host.Request<JArray>("/ChannelGroupView/GetGroupList", loc.Value<string>("Id")).Single();
                string channelId = host.Request<JArray>("/ChannelView/GetChannelList", module.Value<string>("Id"))[0].Value<string>("Id");
                host.Bean<IDataLinkChannelService>("DataLinkChannelService").UpdateChannel2(
                    new JObject { ["ChannelId"] = channelId, ["Name"] = "Door_Open", ["OPC"] = true, ["Description"] = "Door open" });
                JToken variable = host.Request<JToken>("/CALVOMEX/GetVariableByDataId", channelId);
                Assert.Equal(new[] { "Door_Open", "True", "Door open" }, new[] { "Name", "OPC", "Description" }.Select(k => variable.Value<string>(k)));
                Assert.NotNull(host.Resource.Variables.Item("Door_Open"));
            }
        }

        /// <summary>A P700 resource's PU710 (catalogue V1), as its tree adds it; returns its local IO.</summary>
        static JToken LocalIO(AddInHost host)
        {
            host.ShowRoot();
            host.Request("/Hardware/SelectVersion", "V1");
            host.Request("/Business/CPU/AddCPUByName", "PU710");
            return host.Request<JToken>("/LOC/GetIOCByParentId", host.Request<JToken>("/CPU/GetCPU").Value<string>("Id"));
        }

        /// <summary>A catalogue module added to the local IO, as its node's add dialog adds it.</summary>
        static void Add(AddInHost host, JToken loc, string name)
        {
            var add = host.Bean<AddChannelGroupPageForm>("AddChannelGroupPageForm");
            add.Tag = loc;
            add.Show();
            add.Controls.OfType<ComboBox>().Single().SelectedItem = name;
            add.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
        }
    }
}
