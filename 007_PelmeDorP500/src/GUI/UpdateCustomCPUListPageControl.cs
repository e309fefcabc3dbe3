/*
 * Edits the set of custom controller devices kept by a server. The left list shows their names.
 * Selecting one puts its name in the text box and loads its channel groups into the added list,
 * while the addible list holds every group the server offers. The add, move and remove group
 * buttons change only the added list on screen; nothing is sent until the add or update button
 * runs Check, which packs the trimmed name and the added groups into a JSON object for AddCPU or
 * UpdateCPU. rightPanel.Tag holds the name of the device last selected or saved, and both deletion
 * and the added-list reload use it. Every handler sets ShieldEvent while it works, so selection
 * changes raised by its own list updates do not run the selection handler again, and each server
 * call's result is read into a local right after Request() returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUIAttribute(Name = "UpdateCustomCPUListPageControl", Type = typeof(UpdateCustomCPUListPageControl))]
    public partial class UpdateCustomCPUListPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 通信客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言辅助接口
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件屏蔽标志
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateCustomCPUListPageControl()
        {
            // Creates the controls from the resource file and hooks up the click, selection and
            // Load handlers; the lists are first filled only when Load runs RenderUI.
            InitializeComponent();
        }

        /// <summary>
        /// After a save: on success the saved name is put in the Tag before the reload, so it is
        /// selected again; on failure the request's error is shown and the edits stay.
        /// </summary>
        private void ReloadAfterSave(Exception saveError, string name)
        {
            if (saveError == null)
            {
                rightPanel.Tag = name;
                // Callers hold ShieldEvent set, so the selection RefreshCPUList makes from the Tag
                // does not run cpuLB_SelectedIndexChanged, and the text box and added list keep
                // what the user entered.
                RefreshCPUList();
            }
            else
            {
                // The value of GUIStack.Peek() is the owner window of the dialog, and the text
                // shown is the server exception's own message.
                MessageBox.Show(GUIStack.Peek(), saveError.Message, LanguageHelper.Translate("${P500.Custom.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 刷新控制器设备列表
        /// </summary>
        private void RefreshCPUList()
        {
            // BeginUpdate holds off repainting until EndUpdate below, which is reached on every
            // path, including when the request fails and the list is left empty.
            cpuLB.BeginUpdate();
            cpuLB.Items.Clear();
            log.Debug("调用硬件配置模块获取自定义的控制器设备列表");

            JArray cpuJArray = null;
            // No argument is passed; the Success callback keeps the reply only if it is a JArray,
            // so any other reply type leaves cpuJArray null and the list empty.
            ServerClient.CreateRequest("/Hardware/CPU/Custom/GetCPUList", null)
               .Success((Object cpuListObject) =>
               {
                   log.Debug("硬件配置模块成功获取自定义的控制器设备列表");
                   cpuJArray = cpuListObject as JArray;
               })
               .Error((Exception ex) =>
               {
                   log.Error(ex, "硬件配置模块未能成功获取自定义的控制器设备列表");
               })
               .Request();

            // Read as soon as Request() returns; if the callbacks had not run by then the array
            // would still be null and no names would be shown. Errors are only logged, so a failed
            // request looks the same as an empty list.
            if (cpuJArray != null && cpuJArray.Count > 0)
            {
                // Every element has to convert to a string, and the names are added in the order
                // the server returned them.
                List<String> cpuList = cpuJArray.ToObject<List<String>>();
                if (cpuList != null && cpuList.Count > 0)
                {
                    foreach (String cpu in cpuList)
                    {
                        cpuLB.Items.Add(cpu);
                    }
                    // Reselects the device named in the Tag, for example the name just saved; if
                    // that name is not in the new list, nothing ends up selected because Clear
                    // already removed the old selection.
                    String name = rightPanel.Tag as String;
                    if (name != null && name.Length > 0)
                    {
                        cpuLB.SelectedItem = name;
                    }
                }
            }

            cpuLB.EndUpdate();
        }

        /// <summary>
        /// 刷新可添加的通道分组列表
        /// </summary>
        private void RefreshAddibleModuleList()
        {
            // Fills the addible list with every channel group the server reports, whichever device
            // is selected; it is called only from RenderUI, so this list is not reloaded after
            // saves or deletes.
            rightIOLB.BeginUpdate();
            rightIOLB.Items.Clear();
            log.Debug("调用硬件配置模块获取通道分组列表");

            JArray moduleJArray = null;
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupList", null)
               .Success((Object moduleListObject) =>
               {
                   log.Debug("硬件配置模块成功获取通道分组列表");
                   moduleJArray = moduleListObject as JArray;
               })
               .Error((Exception ex) =>
               {
                   log.Error(ex, "硬件配置模块未能成功获取通道分组列表");
               })
               .Request();

            // Same reading as in RefreshCPUList: a failed or non-array reply leaves the addible
            // list empty, and the add-group button then has nothing to move.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                List<String> moduleList = moduleJArray.ToObject<List<String>>();
                if (moduleList != null && moduleList.Count > 0)
                {
                    foreach (String module in moduleList)
                    {
                        rightIOLB.Items.Add(module);
                    }
                }
            }

            rightIOLB.EndUpdate();
        }

        /// <summary>
        /// 刷新已添加的通道分组列表
        /// </summary>
        private void RefreshAddedModuleList()
        {
            leftIOLB.BeginUpdate();
            leftIOLB.Items.Clear();
            // The Tag, not the text box, chooses the device; with no selection, or after a delete,
            // the Tag is null and the added list is just cleared.
            String name = rightPanel.Tag as String;
            if (name != null && name.Length > 0)
            {
                log.Debug("调用硬件配置模块获取自定义的控制器设备的通道分组列表");

                JArray moduleJArray = null;
                // Sends the device name as the request argument and gets back its group names in
                // stored order, which is the order the up and down buttons arrange.
                ServerClient.CreateRequest("/Hardware/CPU/Custom/GetModuleList", name)
                   .Success((Object moduleListObject) =>
                   {
                       log.Debug("硬件配置模块成功获取自定义的控制器设备的通道分组列表");
                       moduleJArray = moduleListObject as JArray;
                   })
                   .Error((Exception ex) =>
                   {
                       log.Error(ex, "硬件配置模块未能成功获取自定义的控制器设备的通道分组列表");
                   })
                   .Request();

                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    List<String> moduleList = moduleJArray.ToObject<List<String>>();
                    if (moduleList != null && moduleList.Count > 0)
                    {
                        foreach (String module in moduleList)
                        {
                            leftIOLB.Items.Add(module);
                        }
                    }
                }
            }

            leftIOLB.EndUpdate();
            // Caps a device at five groups: the add-group button is disabled at five or more and
            // enabled below that, so its state matches the list just loaded, including a cleared
            // one.
            if (leftIOLB.Items.Count >= 5)
            {
                addIOBtn.Enabled = false;
            }
            else
            {
                addIOBtn.Enabled = true;
            }
        }

        /// <summary>
        /// 检查用户输入
        /// </summary>
        /// <returns>检查结果</returns>
        private JToken Check()
        {
            log.Debug("检查用户输入的数据是否正确...");

            String noName = LanguageHelper.Translate("${P500.Custom.GUI.CPU.NameNULL}");
            String errTitle = LanguageHelper.Translate("${P500.Custom.MessageType.Error}");

            String errText = null;
            JToken result = null;
            // Leading and trailing spaces are dropped, so "  A1 " is saved as "A1" and a name made
            // only of spaces counts as empty.
            String name = nameTB.Text.Trim();
            List<String> moduleList = null;
            // Collects the added groups in their on-screen order, skipping any entry that is not a
            // non-empty string; that order is kept in the JSON array sent to the server.
            if (leftIOLB.Items != null && leftIOLB.Items.Count > 0)
            {
                moduleList = new List<string>();
                foreach (Object obj in leftIOLB.Items)
                {
                    String module = obj as String;
                    if (module != null && module.Length > 0)
                    {
                        moduleList.Add(module);
                    }
                }
            }

            // With an empty name no JSON is built, so result stays null and the error path below
            // returns null.
            if (name == null || name.Length < 1)
            {
                errText = noName;
            }
            else
            {
                result = new JObject();
                result["Name"] = name;
                // The ModuleList key is left out entirely when no group has been added; for
                // example, name A1 with an empty added list gives just {"Name":"A1"}.
                if (moduleList != null && moduleList.Count > 0)
                {
                    JArray moduleJArray = JArray.FromObject(moduleList);
                    result["ModuleList"] = moduleJArray;
                }
            }
            log.Debug("检查完成");

            // Callers treat a null return as a stop: the dialog has already told the user, so add
            // and update send nothing.
            if (errText != null && errText.Length > 0)
            {
                MessageBox.Show(GUIStack.Peek(), errText, errTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// 控制器设备选中项改变触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void cpuLB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // RefreshCPUList clearing or reselecting cpuLB during a save or delete raises this
            // event; because those handlers hold ShieldEvent, this guard keeps the Tag, text box
            // and added list from being overwritten.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // SelectedItem is null when the selection is cleared; the Tag then becomes null,
                // the text box is emptied and the added list is cleared.
                String name = cpuLB.SelectedItem as String;

                rightPanel.Tag = name;
                nameTB.Text = name;
                // Loads the chosen device's groups from the server, replacing any unsaved edits to
                // the added list.
                RefreshAddedModuleList();

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 添加通道分组按钮点击触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void addIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加通道分组的按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // The selected addible items are appended in list order until the cap is hit; for
                // example, with three groups added and four selected, two are added, the count
                // reaches five, the button is disabled and the loop breaks, skipping the other
                // two.
                ListBox.SelectedObjectCollection selectedObjects = rightIOLB.SelectedItems;
                if (selectedObjects != null && selectedObjects.Count > 0)
                {
                    leftIOLB.BeginUpdate();
                    foreach (Object obj in selectedObjects)
                    {
                        String module = obj as String;
                        if (module != null && module.Length > 0)
                        {
                            String addibleModule = module;
                            leftIOLB.Items.Add(addibleModule);
                            if (leftIOLB.Items.Count >= 5)
                            {
                                addIOBtn.Enabled = false;
                                break;
                            }
                        }
                    }
                    leftIOLB.EndUpdate();
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 上移通道分组按钮点击触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void upIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("上移通道分组的按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // SelectedIndex is -1 with nothing selected and 0 at the top; the check below
                // skips both cases.
                int selectedIndex = leftIOLB.SelectedIndex;
                if (selectedIndex > 0)
                {
                    String module = leftIOLB.Items[selectedIndex] as String;
                    if (module != null && module.Length > 0)
                    {
                        String selectedModule = module;
                        int newIndex = selectedIndex - 1;
                        leftIOLB.BeginUpdate();
                        // Removing and reinserting moves the item up one place; for example, index
                        // 2 in A,B,C moves to index 1, giving A,C,B. The selection follows it, so
                        // repeated clicks keep moving the same group.
                        leftIOLB.Items.RemoveAt(selectedIndex);
                        leftIOLB.Items.Insert(newIndex, selectedModule);
                        leftIOLB.SelectedIndex = newIndex;
                        leftIOLB.EndUpdate();
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 下移通道分组按钮点击触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void downIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("下移通道分组的按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                int selectedIndex = leftIOLB.SelectedIndex;
                // Skips the case with nothing selected and the last item; with four groups only
                // indexes 0 to 2 can move down, since index 3 has nothing below it.
                if (selectedIndex >= 0 && selectedIndex < leftIOLB.Items.Count - 1)
                {
                    String module = leftIOLB.Items[selectedIndex] as String;
                    if (module != null && module.Length > 0)
                    {
                        String selectedModule = module;
                        int newIndex = selectedIndex + 1;
                        leftIOLB.BeginUpdate();
                        leftIOLB.Items.RemoveAt(selectedIndex);
                        leftIOLB.Items.Insert(newIndex, selectedModule);
                        leftIOLB.SelectedIndex = newIndex;
                        leftIOLB.EndUpdate();
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 删除通道分组按钮点击触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void deleteIOBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除通道分组按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Handles any number of selected indexes by rebuilding the list from the
                // unselected ones, rather than removing items one by one and shifting the indexes
                // still to be removed; for example, A,B,C,D with indexes 1 and 3 selected becomes
                // A,C.
                ListBox.SelectedIndexCollection selectedIndices = leftIOLB.SelectedIndices;
                if (selectedIndices != null && selectedIndices.Count > 0)
                {
                    List<String> addedModuleList = new List<string>();
                    for (int i = 0; i < leftIOLB.Items.Count; i++)
                    {
                        if (!selectedIndices.Contains(i))
                        {
                            String module = leftIOLB.Items[i] as String;
                            if (module != null && module.Length > 0)
                            {
                                String addedModule = module;
                                addedModuleList.Add(addedModule);
                            }
                        }
                    }

                    leftIOLB.BeginUpdate();
                    leftIOLB.Items.Clear();
                    if (addedModuleList != null && addedModuleList.Count > 0)
                    {
                        foreach (String addedModule in addedModuleList)
                        {
                            leftIOLB.Items.Add(addedModule);
                        }
                    }
                    leftIOLB.EndUpdate();

                    // Once the list drops below five groups, the add-group button is enabled
                    // again, so groups can be added after one is removed.
                    if (leftIOLB.Items.Count >= 5)
                    {
                        addIOBtn.Enabled = false;
                    }
                    else
                    {
                        addIOBtn.Enabled = true;
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 添加控制器设备按钮点击触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void addBtn_Click(object sender, EventArgs e)
        {
            log.Debug("添加控制器设备的按钮点击事件...");

            String question = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            String overwiteByNameQuestion = LanguageHelper.Translate("${P500.Custom.GUI.CPU.Question.OverwriteByName}");

            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Check returns null after it has already shown an error, so nothing is sent for
                // an empty name.
                JToken data = Check();
                if (data != null)
                {
                    String name = data.Value<String>("Name");

                    Boolean repeat = false;
                    log.Debug("调用业务模块检查自定义的控制器设备是否重复");
                    // Asks whether a device with this name already exists; the reply is cast
                    // straight to Boolean. If the request fails, repeat stays false and the click
                    // goes on to AddCPU as for a new name.
                    ServerClient.CreateRequest("/Business/CPU/Custom/CheckRepeat", name)
                       .Success((Object repeatObject) =>
                       {
                           log.Debug("业务模块成功检查自定义的控制器设备是否重复");
                           repeat = (Boolean)repeatObject;
                       })
                       .Error((Exception ex) =>
                       {
                           log.Error(ex, "业务模块未能成功检查自定义的控制器设备是否重复");
                       })
                       .Request();

                    // An existing name is overwritten only after the user agrees; String.Format
                    // puts the name into any {0} placeholder of the translated question.
                    if (repeat)
                    {
                        String displayText = String.Format(overwiteByNameQuestion, name);
                        DialogResult result = MessageBox.Show(GUIStack.Peek(), displayText, question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            Exception saveError = null;
                            log.Debug("调用业务模块修改自定义的控制器设备");
                            // Sends the JSON built by Check, the same payload AddCPU gets;
                            // saveError is set only in the Error callback.
                            ServerClient.CreateRequest("/Business/CPU/Custom/UpdateCPU", data)
                               .Success((Object _) =>
                               {
                                   log.Debug("业务模块成功修改自定义的控制器设备");
                               })
                               .Error((Exception ex) =>
                               {
                                   log.Error(ex, "业务模块未能成功修改自定义的控制器设备");
                                   saveError = ex;
                               })
                               .Request();

                            // The error captured in the callback decides between reloading the
                            // list with this name selected and showing an error dialog.
                            ReloadAfterSave(saveError, name);
                        }
                    }
                    else
                    {
                        // The name is not known to exist, either because it is new or because the
                        // check failed, so the device is added without asking.
                        Exception saveError = null;
                        log.Debug("调用业务模块添加自定义的控制器设备");
                        ServerClient.CreateRequest("/Business/CPU/Custom/AddCPU", data)
                           .Success((Object _) =>
                           {
                               log.Debug("业务模块成功添加自定义的控制器设备");
                           })
                           .Error((Exception ex) =>
                           {
                               log.Error(ex, "业务模块未能成功添加自定义的控制器设备");
                               saveError = ex;
                           })
                           .Request();

                        ReloadAfterSave(saveError, name);
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 修改控制器设备按钮点击触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void updateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("修改控制器设备的按钮点击事件...");

            String question = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            // Despite the variable name, this holds the question about a name that does not exist,
            // used in the else branch below.
            String overwiteByNameQuestion = LanguageHelper.Translate("${P500.Custom.GUI.CPU.Question.NotExistByName}");

            if (!ShieldEvent)
            {
                ShieldEvent = true;

                JToken data = Check();
                if (data != null)
                {
                    // The name comes from the edited text box, not the Tag, so a selected device
                    // renamed in the box and then saved here targets the new name.
                    String name = data.Value<String>("Name");

                    Boolean repeat = false;
                    log.Debug("调用业务模块检查自定义的控制器设备是否重复");
                    ServerClient.CreateRequest("/Business/CPU/Custom/CheckRepeat", name)
                       .Success((Object repeatObject) =>
                       {
                           log.Debug("业务模块成功检查自定义的控制器设备是否重复");
                           repeat = (Boolean)repeatObject;
                       })
                       .Error((Exception ex) =>
                       {
                           log.Error(ex, "业务模块未能成功检查自定义的控制器设备是否重复");
                       })
                       .Request();

                    // Mirrors addBtn_Click: an existing name is updated without asking, and a
                    // missing one is added only after the user confirms; a failed existence check
                    // counts as missing and leads to that question.
                    if (repeat)
                    {
                        Exception saveError = null;
                        log.Debug("调用业务模块修改自定义的控制器设备");
                        ServerClient.CreateRequest("/Business/CPU/Custom/UpdateCPU", data)
                           .Success((Object _) =>
                           {
                               log.Debug("业务模块成功修改自定义的控制器设备");
                           })
                           .Error((Exception ex) =>
                           {
                               log.Error(ex, "业务模块未能成功修改自定义的控制器设备");
                               saveError = ex;
                           })
                           .Request();

                        ReloadAfterSave(saveError, name);
                    }
                    else
                    {
                        String displayText = String.Format(overwiteByNameQuestion, name);
                        DialogResult result = MessageBox.Show(GUIStack.Peek(), displayText, question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            Exception saveError = null;
                            log.Debug("调用业务模块添加自定义的控制器设备");
                            ServerClient.CreateRequest("/Business/CPU/Custom/AddCPU", data)
                               .Success((Object _) =>
                               {
                                   log.Debug("业务模块成功添加自定义的控制器设备");
                               })
                               .Error((Exception ex) =>
                               {
                                   log.Error(ex, "业务模块未能成功添加自定义的控制器设备");
                                   saveError = ex;
                               })
                               .Request();

                            ReloadAfterSave(saveError, name);
                        }
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 删除控制器设备按钮点击触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除控制器设备的按钮的点击事件...");

            String question = LanguageHelper.Translate("${P500.Custom.MessageType.Question}");
            String error = LanguageHelper.Translate("${P500.Custom.MessageType.Error}");
            String deleteQuestion = LanguageHelper.Translate("${P500.Custom.GUI.CPU.Question.DeleteByName}");
            String noDeleteQuestion = LanguageHelper.Translate("${P500.Custom.GUI.CPU.DeleteNotExistByName}");

            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Deletion targets the Tag, the device last selected or saved, not the text in the
                // name box; with nothing selected the click does nothing.
                String name = rightPanel.Tag as String;
                if (name != null && name.Length > 0)
                {
                    String displayText = String.Format(deleteQuestion, name);
                    DialogResult result = MessageBox.Show(GUIStack.Peek(), displayText, question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        Boolean repeat = false;
                        log.Debug("调用业务模块检查自定义的控制器设备是否重复");
                        // Checks that the device still exists after the user confirms; if it does
                        // not, or the check fails, the not-exist error is shown instead.
                        ServerClient.CreateRequest("/Business/CPU/Custom/CheckRepeat", name)
                           .Success((Object repeatObject) =>
                           {
                               log.Debug("业务模块成功检查自定义的控制器设备是否重复");
                               repeat = (Boolean)repeatObject;
                           })
                           .Error((Exception ex) =>
                           {
                               log.Error(ex, "业务模块未能成功检查自定义的控制器设备是否重复");
                           })
                           .Request();

                        if (repeat)
                        {
                            log.Debug("调用业务模块删除控制器设备");
                            // A failed delete is only logged; the code below still clears the
                            // selection and reloads from the server, so the device shows again if
                            // it was not removed.
                            ServerClient.CreateRequest("/Business/CPU/Custom/DeleteCPU", name)
                               .Success((Object _) =>
                               {
                                   log.Debug("硬件业务成功删除控制器设备");
                               })
                               .Error((Exception ex) =>
                               {
                                   log.Error(ex, "硬件业务未能成功删除控制器设备");
                               })
                               .Request();

                            // Clearing the Tag first makes RefreshCPUList select nothing and
                            // RefreshAddedModuleList empty the added list; the name text box keeps
                            // its text.
                            rightPanel.Tag = null;
                            RefreshCPUList();
                            RefreshAddedModuleList();
                        }
                        else
                        {
                            String errorMessage = String.Format(noDeleteQuestion, name);
                            MessageBox.Show(GUIStack.Peek(), errorMessage, error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            // Loads the device list and the addible groups. The added list is filled only through
            // the selection handler, which runs here when the Tag names a device that
            // RefreshCPUList reselects.
            RefreshCPUList();
            RefreshAddibleModuleList();
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Drops the references to the injected services; every refresh and button handler here
            // uses them.
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// 界面加载触发事件
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">参数</param>
        private void UpdateCustomCPUListPageControl_Load(object sender, EventArgs e)
        {
            // Fills the lists when the control is first loaded, by the same path as a direct
            // RenderUI call.
            RenderUI();
        }
    }
}
