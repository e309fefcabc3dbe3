/*
 * Drives the TRSM routes through a CommonApp and checks what they change on the host side. That
 * covers IO groups in App.Resource, data types in App.Project, the SET file under App.ResourcePath
 * and the program variable list. SizedDataType lets a test put a data type into the host project
 * whose size depends on the PLC type it is asked for.
 */
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using SYRITIALib;
using Xunit;

namespace Program.Tests.Common
{
    /// <summary>
    /// 027 PelmeDor.Common.Resource (TRSM): the bridge to the host resource, through its routes.
    /// </summary>
    public class ResourceTests : System.IDisposable
    {
        private readonly CommonApp App = new CommonApp();

        [Fact]
        public void IOGroupsAppearInTheHostResource()
        {
            // One AddGroup call with Name DP yields two host groups, DPIN and DPOUT, each with the
            // requested length. The asserted StartAddress of 4 comes from StartIndex.
            App.Call("/TRSM/IO/AddGroup", new JObject { ["Name"] = "DP", ["Length"] = 16, ["StartIndex"] = 4 });

            IoGroup input = App.Resource.IoGroups.Item("DPIN");
            IoGroup output = App.Resource.IoGroups.Item("DPOUT");
            Assert.Equal(new object[] { 16, 4, "SytavikIO" }, new object[] { input.Length, input.StartAddress, input.DriverName });
            Assert.Equal(16, output.Length);
        }

        [Fact]
        public void AGroupShorterThanOneIsRefused()
        {
            // The count is taken before the call, so the test proves a length of 0 adds neither
            // the IN group nor the OUT group.
            int count = App.Resource.IoGroups.Count;
            App.Call("/TRSM/IO/AddGroup", new JObject { ["Name"] = "Modbus", ["Length"] = 0 });

            Assert.Null(App.Resource.IoGroups.Item("ModbusIN"));
            Assert.Equal(count, App.Resource.IoGroups.Count);
        }

        [Fact]
        public void ADataTypesSizeComesFromTheHostForTheResourcesPlc()
        {
            ((HostDataTypes)App.Project.DataTypes).List.Add(new SizedDataType { Name = "Motor", Size = 12 });

            // A size of 12 shows the route asked SizedDataType with PlcType SytavikPLC; any other
            // PLC type would have given 0.
            JToken dataType = (JToken)App.Call("/TRSM/GetDataTypeByName", "Motor");

            Assert.Equal(12, dataType.Value<int>("Size"));
            Assert.Equal("P600", dataType.Value<string>("ProcessorType"));
            // A name the host project does not hold gives null rather than an error.
            Assert.Null(App.Call("/TRSM/GetDataTypeByName", "Pump"));
        }

        [Fact]
        public void TheCpusIPAddressIsSavedAndReadBack()
        {
            string set = Path.Combine(App.ResourcePath, "Resource1.SET");
            // The file is seeded with a Port line too. This shows UpdateIPAddress rewrites only
            // the IP value and leaves the other lines and the CRLF endings as they were.
            File.WriteAllText(set, "[Resource]\r\nIP=10.0.0.1\r\nPort=2000\r\n");

            App.Call("/TRSM/UpdateIPAddress", "127.0.0.2");

            Assert.Equal("127.0.0.2", App.Call("/TRSM/GetIPAddress"));
            Assert.Equal("[Resource]\r\nIP=127.0.0.2\r\nPort=2000\r\n", File.ReadAllText(set));
        }

        [Fact]
        public void AProgramInstancesVariablesAreListedWithThoseOfItsBlocks()
        {
            App.AddProgram();

            // Single requires exactly one variable group, the instance Main1 that AddProgram
            // created.
            JToken group = ((JArray)App.Call("/TRSM/Program/GetVariableList")).Single();

            Assert.Equal("Main1", group.Value<string>("Name"));
            // The instance's block variables are flattened into its list with dotted names, so
            // Main1.Valve is followed by its member Main1.Valve.Open.
            Assert.Equal(new[] { "Main1.Speed", "Main1.Valve", "Main1.Valve.Open" }, group["VariableList"].Select(v => v.Value<string>("Name")));
        }

        public void Dispose()
        {
            App.Dispose();
        }

        /// <summary>
        /// A data type of the host project whose size the host knows.
        /// </summary>
        private class SizedDataType : DataType
        {
            public string Name { get; set; }
            public int Size;
            /// <summary>
            /// Returns Size only for SytavikPLC and 0 for any other PLC type; ProcessorType is not
            /// looked at.
            /// </summary>
            public int GetSizeOnPlc(string PlcType, string ProcessorType) => PlcType == "SytavikPLC" ? Size : 0;
            public string GetSizePrefix(string PlcType, string ProcessorType) => "B";
        }
    }
}
