/*
 * Shows one argument, held as a JToken in Tag, as a label beside a fixed drop-down list built from
 * the argument's ValueItem.AssignList, and returns the chosen entry as a result object.
 * Initialization translates the message texts, RenderUI fills the label, tooltip and list from
 * Tag, and GetArgument reads the selection back. CloseUI drops the injected helpers, and
 * GetArgument's error path needs GUIStack, so GetArgument has to run before CloseUI. For each
 * entry the list shows its Name, and GetArgument returns its Content.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ComboBox1ProfiNetArgumentPageControl", Type = typeof(ComboBox1ProfiNetArgumentPageControl))]
    public partial class ComboBox1ProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppInitializable
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        string ErrorText;
        string ValueNULLText;

        /// <summary>
        /// Reads LanguageHelper, so that resource has to be injected before this runs; both texts
        /// are used only by the error box in GetArgument.
        /// </summary>
        public void Initialization()
        {
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            ValueNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueNULL}");
        }

        public ComboBox1ProfiNetArgumentPageControl()
        {
            InitializeComponent();

        }

        /// <summary>
        /// A missing Tag, ValueItem or AssignList, or an empty list, returns early and leaves the
        /// designer's placeholder label and an empty list.
        /// </summary>
        public void RenderUI()
        {
            JToken argumentData = this.Tag as JToken;
            if (argumentData == null)
            {
                return;
            }
            JToken valueItem = argumentData["ValueItem"];
            if (valueItem == null)
            {
                return;
            }
            JArray assignArray = valueItem["AssignList"] as JArray;
            if (assignArray == null)
            {
                return;
            }
            if (assignArray.Count < 1)
            {
                return;
            }
            {
                string argumentName = argumentData.Value<string>("Name");
                if (string.IsNullOrEmpty(argumentName))
                {
                    argumentName = "Argument";
                }
                nameLB.Text = argumentName;
            }
            {
                string helpString = valueItem.Value<string>("Help");
                if (!string.IsNullOrEmpty(helpString))
                {
                    toolTip.SetToolTip(nameLB, helpString);
                }
            }
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Content");
                // Example: {Name:"On",Content:"1"} shows "On" and yields "1"; {Content:"2"} shows
                // and yields "2"; {Name:"Off"} with no Content is dropped.
                foreach (var assignItem in assignArray)
                {
                    string assignName = assignItem.Value<string>("Name");
                    string assignContent = assignItem.Value<string>("Content");
                    if (string.IsNullOrEmpty(assignContent))
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(assignName))
                    {
                        assignName = assignContent;
                    }
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["Name"] = assignName;
                    dataRow["Content"] = assignContent;
                    dataTable.Rows.Add(dataRow);
                }
                // SelectedValue is matched against the Content column, so Value and DefaultValue
                // below must hold a Content, not a display Name.
                comboBox.DisplayMember = "Name";
                comboBox.ValueMember = "Content";
                comboBox.DataSource = dataTable;
            }
            {
                string dataValue = argumentData.Value<string>("Value");
                if (!string.IsNullOrEmpty(dataValue))
                {
                    comboBox.SelectedValue = dataValue;
                }
                else
                {
                    string defaultValue = argumentData.Value<string>("DefaultValue");
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        comboBox.SelectedValue = defaultValue;
                    }
                    else if (comboBox.Items.Count > 0)
                    {
                        // If every entry was skipped the table has no rows, so index 0 is only
                        // set when at least one entry was bound.
                        comboBox.SelectedIndex = 0;
                    }
                }
            }
            // A missing Changeable reads as false, so the list is disabled unless the argument
            // explicitly allows changes.
            bool changeable = argumentData.Value<bool>("Changeable");
            if (changeable)
            {
                return;
            }
            comboBox.Enabled = false;
        }

        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
        }

        /// <summary>
        /// Returns null when there is no Tag or the argument is not changeable, {Check:false} after
        /// an error box when nothing is selected, and otherwise {Check:true, ArgumentId, Value}
        /// carrying the selected Content.
        /// </summary>
        public JToken GetArgument()
        {
            JToken argumentResult = null;

            JToken argument = this.Tag as JToken;
            if (argument == null)
            {
                return null;
            }
            bool changeable = argument.Value<bool>("Changeable");
            if (!changeable)
            {
                return argumentResult;
            }
            string argumentId = argument.Value<string>("Id");
            // The table columns were added without a type, so they hold strings and the cast
            // yields the Content; with no selection this reads as empty.
            string valueString = comboBox.SelectedValue as string;
            if (string.IsNullOrEmpty(valueString))
            {
                MessageBox.Show(GUIStack.Peek(), ValueNULLText, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                argumentResult = new JObject();
                argumentResult["Check"] = false;
                return argumentResult;
            }
            argumentResult = new JObject();
            argumentResult["Check"] = true;
            argumentResult["ArgumentId"] = argumentId;
            argumentResult["Value"] = valueString;
            return argumentResult;
        }
    }
}
