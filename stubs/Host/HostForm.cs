// Stand-in for the host's main window (the IEC programming environment can't be had): it creates
// the add-in's COM shim and control as the host does, opens its project (kept in a file as it
// closes), and lets the user add, rename and delete resources, a resource's global variable groups
// and variables, and compile, so the add-in's observers are called.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using PelmeDor;
using SYRITIALib;

namespace Host
{
    public class HostForm : Form
    {
        /// <summary>
        /// The file the host keeps its project in, beside the resources' folders: written as it closes, read as it starts.
        /// </summary>
        private static readonly string ProjectFile = Path.GetFullPath("Project.xml");

        private static readonly string DemoPath = Path.Combine(Path.Combine(Path.GetTempPath(), "Host"), "Demo.mwt");

        private readonly HostApplication __Application;
        private SytavikAddin __AddIn;
        private Array __Custom = new object[0];
        private bool __ShowPending;

        private readonly TreeView __ProjectTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TextBox __NameBox = new TextBox { Width = 110 };
        private readonly TextBox __ProcessorTypeBox = new TextBox { Width = 80 };
        private readonly TextBox __VariableNameBox = new TextBox { Width = 110 };
        private readonly TextBox __DataTypeBox = new TextBox { Width = 60 };
        private readonly TextBox __AddressBox = new TextBox { Width = 70 };
        private readonly TextBox __OutputBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly Panel __AddInPanel = new Panel { Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle };

        /// <param name="isExpress">The host's express edition: the add-in works in the first resource only.</param>
        public HostForm(bool isExpress)
        {
            Text = "Stand-in host";
            ClientSize = new Size(1000, 680);
            __Application = new HostApplication(Output, CultureInfo.CurrentUICulture.LCID, isExpress);

            FlowLayoutPanel commands = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 124 };
            commands.Controls.Add(new Label { Text = "Resource", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            commands.Controls.Add(__NameBox);
            commands.Controls.Add(new Label { Text = "Processor type", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            commands.Controls.Add(__ProcessorTypeBox);
            commands.Controls.Add(Command("Add", AddResource));
            commands.Controls.Add(Command("Change", ChangeResource));
            commands.Controls.Add(Command("Delete", DeleteResource));
            commands.Controls.Add(Command("Compile", Compile));
            Button exit = Command("Exit", Close);
            commands.Controls.Add(exit);
            commands.SetFlowBreak(exit, true);
            commands.Controls.Add(new Label { Text = "Variable or group", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            commands.Controls.Add(__VariableNameBox);
            commands.Controls.Add(new Label { Text = "Data type", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            commands.Controls.Add(__DataTypeBox);
            commands.Controls.Add(new Label { Text = "Address", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            commands.Controls.Add(__AddressBox);
            commands.Controls.Add(Command("Add group", AddVariableGroup));
            commands.Controls.Add(Command("Add variable", AddVariable));
            commands.Controls.Add(Command("Change", ChangeVariable));
            commands.Controls.Add(Command("Delete", DeleteVariable));
            __ProjectTree.AfterSelect += (s, e) => ShowSelected();
            // What the add-in or the window writes into the project (its groups and variables) shows as it is written.
            HostProject.Changed += ProjectChanged;

            SplitContainer project = new SplitContainer { Dock = DockStyle.Fill };
            project.Panel1.Controls.Add(__ProjectTree);
            project.Panel1.Controls.Add(commands);
            project.Panel2.Controls.Add(__AddInPanel);

            SplitContainer main = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 480 };
            main.Panel1.Controls.Add(project);
            main.Panel2.Controls.Add(__OutputBox);
            Controls.Add(main);
            project.SplitterDistance = 460;

            Shown += (s, e) => Startup();
            FormClosing += (s, e) => Shutdown();
        }

        public HostApplication Application
        {
            get { return __Application; }
        }

        /// <summary>
        /// As the host starts: the add-in connects, its control is shown, the host completes its
        /// start and opens the project.
        /// </summary>
        private void Startup()
        {
            __AddIn = new SytavikAddin();
            __AddIn.OnConnection(__Application, SyritiaConnectMode.syritiaCmStartup, null, ref __Custom);
            __AddInPanel.Controls.Add(new SytavikControl { Dock = DockStyle.Fill });
            __AddIn.OnStartupComplete(ref __Custom);

            __Application.OpenProject(File.Exists(ProjectFile) ? new HostProject(DemoPath).Load(ProjectFile) : DemoProject());
            ShowProject();
        }

        private void Shutdown()
        {
            HostProject project = __Application.Project;
            __Application.CloseProject();
            if (project != null)
            {
                project.Save(ProjectFile);
            }
            __AddIn.OnBeginShutdown(ref __Custom);
            __AddIn.OnDisconnection(SyritiaDisconnectMode.syritiaDmHostShutdown, ref __Custom);
            HostProject.Changed -= ProjectChanged;
            Console.WriteLine("Host: observers still advised: " + __Application.AdvisedCount);
        }

        /// <summary>
        /// The in-memory project: one configuration with two resources, a variable group with a
        /// variable and an IO group.
        /// </summary>
        public static HostProject DemoProject()
        {
            HostProject project = new HostProject(DemoPath);
            HostConfiguration configuration = ((HostHardware)project.Hardware).AddConfiguration("Configuration1", "SytavikPLC");
            foreach (string[] item in new[] { new[] { "Resource1", "P600" }, new[] { "Resource2", "P700" } })
            {
                HostResource resource = new HostResource(item[0], item[1], configuration.Resources).CreateFolder();
                configuration.HostResources.List.Add(resource);
                VariableGroup group = resource.Variables.Groups.Create("Group1");
                group.Variables.Create("Counter", "INT", SyritiaVariableBlockType.syritiaVarBlockVarGlobal, "Counter", "0", "%MW0");
                resource.IoGroups.Create("IO1", SyritiaIoGroupAccessType.syritiaIgatInput, 8, "SytavikDriver");
            }
            return project;
        }

        private void AddResource()
        {
            HostConfiguration configuration = SelectedConfiguration();
            if (configuration != null && IsFree(configuration, __NameBox.Text, null))
            {
                __Application.AddResource(configuration, __NameBox.Text, __ProcessorTypeBox.Text);
                ShowProject();
            }
        }

        private void ChangeResource()
        {
            HostResource resource = __ProjectTree.SelectedNode == null ? null : __ProjectTree.SelectedNode.Tag as HostResource;
            if (resource != null && IsFree((HostConfiguration)((HostResources)resource.Parent).Parent, __NameBox.Text, resource))
            {
                __Application.ChangeResource(resource, __NameBox.Text, __ProcessorTypeBox.Text);
                ShowProject();
            }
        }

        /// <summary>
        /// Whether a resource of the configuration (other than `resource`) may take the name; an empty name or one that
        /// another resource has (in any letter case, as the host's folder names match) is refused with a message: both
        /// would share a folder.
        /// </summary>
        private bool IsFree(HostConfiguration configuration, string name, HostResource resource)
        {
            string refused = name.Length == 0 ? "A resource needs a name."
                : configuration.HostResources.List.Exists(r => r != resource && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase))
                ? "The configuration " + configuration.Name + " already has a resource named " + name + "." : null;
            if (refused != null)
            {
                MessageBox.Show(this, refused, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return refused == null;
        }

        private void DeleteResource()
        {
            HostResource resource = __ProjectTree.SelectedNode == null ? null : __ProjectTree.SelectedNode.Tag as HostResource;
            if (resource != null)
            {
                __Application.DeleteResource(resource);
                ShowProject();
            }
        }

        /// <summary>
        /// Adds a group to the global variables of the selected resource (or of the selected group's or variable's).
        /// </summary>
        private void AddVariableGroup()
        {
            HostResource resource = Selected<HostResource>();
            if (resource != null)
            {
                __Application.AddVariableGroup(resource, __VariableNameBox.Text);
            }
        }

        /// <summary>
        /// Adds a variable to the selected group; with a variable selected, pastes a copy of it into its group.
        /// </summary>
        private void AddVariable()
        {
            HostVariableGroup group = Selected<HostVariableGroup>();
            if (group != null)
            {
                __Application.AddVariable(group, __VariableNameBox.Text, __DataTypeBox.Text, __AddressBox.Text, __ProjectTree.SelectedNode.Tag as HostVariable);
            }
        }

        /// <summary>
        /// Renames the selected group, or renames the selected variable and changes its address.
        /// </summary>
        private void ChangeVariable()
        {
            object selected = __ProjectTree.SelectedNode == null ? null : __ProjectTree.SelectedNode.Tag;
            if (selected is HostVariable)
            {
                __Application.ChangeVariable((HostVariable)selected, __VariableNameBox.Text, __AddressBox.Text);
            }
            else if (selected is HostVariableGroup)
            {
                __Application.ChangeVariableGroup((HostVariableGroup)selected, __VariableNameBox.Text);
            }
        }

        private void DeleteVariable()
        {
            object selected = __ProjectTree.SelectedNode == null ? null : __ProjectTree.SelectedNode.Tag;
            if (selected is HostVariable)
            {
                __Application.DeleteVariable((HostVariable)selected);
            }
            else if (selected is HostVariableGroup)
            {
                __Application.DeleteVariableGroup((HostVariableGroup)selected);
            }
        }

        private void Compile()
        {
            Output("Build", "Compiling project...");
            bool errors = __Application.Compile(SyritiaCompileType.syritiaCtBuild);
            Output("Build", errors ? "Compile failed." : "Compile succeeded.");
        }

        private HostConfiguration SelectedConfiguration()
        {
            return Selected<HostConfiguration>();
        }

        /// <summary>
        /// The selected node's object of type T, or that of the node it stands under.
        /// </summary>
        private T Selected<T>() where T : class
        {
            TreeNode node = __ProjectTree.SelectedNode;
            while (node != null && !(node.Tag is T))
            {
                node = node.Parent;
            }
            return node == null ? null : (T)node.Tag;
        }

        private void ShowSelected()
        {
            object selected = __ProjectTree.SelectedNode.Tag;
            if (selected is HostResource)
            {
                __NameBox.Text = ((HostResource)selected).Name;
                __ProcessorTypeBox.Text = ((HostResource)selected).ProcessorType;
            }
            else if (selected is HostVariableGroup)
            {
                __VariableNameBox.Text = ((HostVariableGroup)selected).Name;
            }
            else if (selected is HostVariable)
            {
                __VariableNameBox.Text = ((HostVariable)selected).Name;
                __DataTypeBox.Text = ((HostVariable)selected).DataType;
                __AddressBox.Text = ((HostVariable)selected).IecAddress;
            }
        }

        /// <summary>
        /// Shows the project's changes once, on the window's thread (the add-in may write from its own).
        /// </summary>
        private void ProjectChanged()
        {
            if (IsHandleCreated && !__ShowPending)
            {
                __ShowPending = true;
                BeginInvoke(() => { __ShowPending = false; ShowProject(); });
            }
        }

        private void ShowProject()
        {
            object selected = __ProjectTree.SelectedNode == null ? null : __ProjectTree.SelectedNode.Tag;
            __ProjectTree.Nodes.Clear();
            HostProject project = __Application.Project;
            if (project == null)
            {
                return;
            }
            TreeNode root = __ProjectTree.Nodes.Add(Path.GetFileName(project.FilePath));
            foreach (HostConfiguration configuration in ((HostConfigurations)project.Hardware.Configurations).List)
            {
                TreeNode configurationNode = root.Nodes.Add(configuration.Name + " (" + configuration.PlcType + ")");
                Show(configurationNode, configuration, selected);
                foreach (HostResource resource in configuration.HostResources.List)
                {
                    TreeNode resourceNode = configurationNode.Nodes.Add(resource.Name + " (" + resource.ProcessorType + ")");
                    Show(resourceNode, resource, selected);
                    foreach (HostVariableGroup group in ((HostVariableGroups)resource.Variables.Groups).List)
                    {
                        TreeNode groupNode = resourceNode.Nodes.Add(group.Name);
                        Show(groupNode, group, selected);
                        foreach (HostVariable variable in ((HostVariables)group.Variables).List)
                        {
                            Show(groupNode.Nodes.Add(variable.Name + " : " + variable.DataType + " " + variable.IecAddress), variable, selected);
                        }
                    }
                }
            }
            __ProjectTree.ExpandAll();
        }

        /// <summary>
        /// Tags a node of the project tree with its object, selecting it again if it was selected.
        /// </summary>
        private void Show(TreeNode node, object tag, object selected)
        {
            node.Tag = tag;
            if (tag == selected)
            {
                __ProjectTree.SelectedNode = node;
            }
        }

        private void Output(string window, string text)
        {
            string line = "[" + window + "] " + text;
            Console.WriteLine(line);
            __OutputBox.AppendText(line + Environment.NewLine);
        }

        private static Button Command(string text, Action action)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            return button;
        }
    }
}
