/*
 * Shows one argument, held as a JToken in Tag, as a label beside an editable combo box. Its
 * suggestions are fetched from the config service using the argument's AllowedValues string. When
 * GetArgument runs, the typed or chosen text is checked against that service. Initialization
 * translates three message texts, and RenderUI fills the label, tooltip, suggestions and starting
 * text. CloseUI clears ServerClient, LanguageHelper and GUIStack, which RenderUI and GetArgument
 * both use, so it must come last. The text is not bound to the items, so any string can reach
 * GetArgument, and only the server check limits it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ComboBox2ProfiNetArgumentPageControl", Type = typeof(ComboBox2ProfiNetArgumentPageControl))]
    public partial class ComboBox2ProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppInitializable
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;


        string ErrorText;
        string ValueNULLText;
        string ValueErrorText;

        /// <summary>
        /// Reads LanguageHelper, so that resource has to be injected before this runs; the texts
        /// are used by the error boxes in GetArgument.
        /// </summary>
        public void Initialization()
        {
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            ValueNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueNULL}");
            ValueErrorText = LanguageHelper.Translate("${ProfiNet.GUI.Argument.ValueError}");
        }

        public ComboBox2ProfiNetArgumentPageControl()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Without a Tag or an AllowedValues string this returns before the label is set, so the
        /// control keeps the designer's placeholder text and an empty list.
        /// </summary>
        public void RenderUI()
        {
            JToken argumentData = this.Tag as JToken;
            if (argumentData == null)
            {
                return;
            }
            string allowedValues = argumentData.Value<string>("AllowedValues");
            if (string.IsNullOrEmpty(allowedValues))
            {
                return;
            }
            string argumentName = argumentData.Value<string>("Name");
            if (string.IsNullOrEmpty(argumentName))
            {
                argumentName = "Argument";
            }
            nameLB.Text = argumentName;
            {
                JToken valueItem = argumentData["ValueItem"];
                if (valueItem != null)
                {
                    string helpString = valueItem.Value<string>("Help");
                    if (!string.IsNullOrEmpty(helpString))
                    {
                        toolTip.SetToolTip(nameLB, helpString);

                    }
                }
            }
            {
                //调用配置模块获取PROFINET允许的值列表
                log.Debug("调用配置模块获取PROFINET允许的值列表");
                JArray valueJArray = null;
                // The request carries only the AllowedValues string. valueJArray is read right
                // after Request returns, so suggestions are added only if the Success callback has
                // set it by then. A failed request or a reply that is not an array leaves the list
                // empty.
                ServerClient.CreateRequest("/Config/ProfiNet/Argument/Allowed/GetValueList", allowedValues)
                    .Success((object valueListObject) =>
                    {
                        log.Debug("配置模块成功获取PROFINET允许的值列表");
                        valueJArray = valueListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取PROFINET允许的值列表");
                    })
                    .Request();
                if (valueJArray != null && valueJArray.Count > 0)
                {
                    // Each element becomes a plain string item, so the item's text is also the
                    // value GetArgument later reads through Text.
                    var valueList = valueJArray.ToObject<List<string>>();
                    if (valueList != null && valueList.Count > 0)
                    {
                        foreach (var valueText in valueList)
                        {
                            comboBox.Items.Add(valueText);
                        }
                    }
                }
            }
            {
                string dataValue = argumentData.Value<string>("Value");
                if (!string.IsNullOrEmpty(dataValue))
                {
                    // Text is set directly instead of selecting an item, so a Value or
                    // DefaultValue that is not among the suggestions still appears in the box.
                    comboBox.Text = dataValue;
                }
                else
                {
                    string defaultValue = argumentData.Value<string>("DefaultValue");
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        comboBox.Text = defaultValue;
                    }
                    else
                    {
                        // Reached only when there is neither a Value nor a DefaultValue; with an empty
                        // item list nothing is selected, since SelectedIndex 0 would throw.
                        if (comboBox.Items.Count > 0)
                        {
                            comboBox.SelectedIndex = 0;
                        }
                    }
                }
            }
            // A missing Changeable reads as false, so the box is disabled unless the argument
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
            ServerClient = null;
        }

        /// <summary>
        /// Returns null with no Tag or for a non-changeable argument. It returns {Check:false}
        /// after an error box for empty text or a rejected value, or {Check:true, ArgumentId,
        /// Value} when the server accepts the text.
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
            string argumentName = argument.Value<string>("Name");
            string argumentId = argument.Value<string>("Id");
            string valueString = comboBox.Text;
            if (string.IsNullOrEmpty(valueString))
            {
                // The translated text gets the argument name as format argument {0}, so it can
                // name the argument that was left empty.
                string messageText = string.Format(ValueNULLText, argumentName);
                MessageBox.Show(GUIStack.Peek(), messageText, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                argumentResult = new JObject();
                argumentResult["Check"] = false;
                return argumentResult;
            }
            {
                string allowedValues = argument.Value<string>("AllowedValues");
                log.Debug("调用配置模块检查PROFINET参数的值是否合法");
                // Starts false, so if the request fails or its Success callback has not run by the
                // time Request returns, the value counts as not allowed and is rejected.
                bool check = false;
                {
                    JToken checkData = new JObject();
                    checkData["Value"] = valueString;
                    checkData["AllowedValues"] = allowedValues;
                    ServerClient.CreateRequest("/Config/ProfiNet/Argument/Value/IsAllowed", checkData)
                        .Success((object checkObject) =>
                        {
                            log.Debug("配置模块成功检查PROFINET参数的值是否合法");
                            check = (bool)checkObject;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "配置模块未能成功检查PROFINET参数的值是否合法");
                        })
                        .Request();
                    if (!check)
                    {
                        // The argument name fills {0} and the entered text fills {1} of the
                        // translated message.
                        string messageText = string.Format(ValueErrorText, argumentName, valueString);
                        MessageBox.Show(GUIStack.Peek(), messageText, ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        argumentResult = new JObject();
                        argumentResult["Check"] = false;
                        return argumentResult;
                    }
                }
                argumentResult = new JObject();
                argumentResult["Check"] = true;
                argumentResult["ArgumentId"] = argumentId;
                argumentResult["Value"] = valueString;
            }
            return argumentResult;
        }
    }
}
