/*
 * Shows GSD file entries from a JArray in the control's Tag as grid rows with a checkbox column,
 * and hands back deep copies of the checked entries. RenderUI must run before RefreshFileList,
 * because it loads the translated installed and uninstalled labels that fill the state column. The
 * ShieldEvent flag is shared by the refresh, the select-all handler and the cell handler, so that
 * code changing checkbox values does not start the other handler. CloseUI drops the language
 * helper, which ends the point where RenderUI can be used.
 */
using TorvoLin;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GSD.GUI
{
    [AppUI(Name = "SystemGSDFileListPageControl", Type = typeof(SystemGSDFileListPageControl))]
    [ToolboxItem(false)]
    public partial class SystemGSDFileListPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only RenderUI uses this helper; CloseUI sets it to null, so RenderUI must not be called
        /// after CloseUI.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// True while this control is changing checkbox values itself; both handlers skip their
        /// work while it is set, so select-all and the row checkboxes do not re-enter each other's
        /// handlers.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// State-column labels filled by RenderUI; if rows are built before RenderUI runs, they are
        /// null and the state cells show empty.
        /// </summary>
        private string InstalledText;
        private string UninstallText;

        public SystemGSDFileListPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        public void RenderUI()
        {
            InstalledText = LanguageHelper.Translate("${GSD.GUI.File.Installed}");
            UninstallText = LanguageHelper.Translate("${GSD.GUI.File.Uninstall}");
        }

        /// <summary>
        /// 刷新文件列表
        /// </summary>
        public void RefreshFileList()
        {
            log.Debug("刷新当前的GSD文件列表...");
            // The shield is raised before the rows are cleared and select-all is unchecked, so
            // neither change runs the handlers against a half-built grid.
            ShieldEvent = true;
            dataGridView.Rows.Clear();
            selectAllCB.Checked = false;
            // The Tag holds the entry array; a null value or an empty array leaves the grid with
            // no rows.
            JArray array = Tag as JArray;
            if (array == null)
            {
                // ignored
            }
            else if (array.Count >= 1)
            {
                foreach (JToken token in array)
                {
                    string fileName = token.Value<string>("FileName");
                    string version = token.Value<string>("Version");
                    bool isInstalled = token.Value<bool>("IsInstalled");
                    string language = token.Value<string>("Language");
                    string info = token.Value<string>("Info");

                    string state = null;
                    if (isInstalled)
                    {
                        state = InstalledText;
                    }
                    else
                    {
                        state = UninstallText;
                    }

                    // Cells are inserted in the grid's column order (name, version, language,
                    // state, info, then the checkbox at index 5), and the handlers and
                    // GetSelectedFileList read them by that index; the source token is kept on
                    // row.Tag so it can be copied out later.
                    DataGridViewRow row = new DataGridViewRow();
                    row.Tag = token;
                    DataGridViewTextBoxCell nameTextCell = new DataGridViewTextBoxCell();
                    nameTextCell.Value = fileName;
                    row.Cells.Insert(0, nameTextCell);
                    DataGridViewTextBoxCell versionTextCell = new DataGridViewTextBoxCell();
                    versionTextCell.Value = version;
                    row.Cells.Insert(1, versionTextCell);
                    DataGridViewTextBoxCell languageTextCell = new DataGridViewTextBoxCell();
                    languageTextCell.Value = language;
                    row.Cells.Insert(2, languageTextCell);
                    DataGridViewTextBoxCell stateTextCell = new DataGridViewTextBoxCell();
                    stateTextCell.Value = state;
                    row.Cells.Insert(3, stateTextCell);
                    DataGridViewTextBoxCell infoTextCell = new DataGridViewTextBoxCell();
                    infoTextCell.Value = info;
                    row.Cells.Insert(4, infoTextCell);
                    DataGridViewCheckBoxCell checkCell = new DataGridViewCheckBoxCell();
                    // Every row starts unchecked, which matches select-all being cleared above.
                    checkCell.Value = false;
                    row.Cells.Insert(5, checkCell);

                    dataGridView.Rows.Add(row);
                }
            }
            log.Debug("刷新完成");
            ShieldEvent = false;
        }

        /// <summary>
        /// 获取已选中的文件列表（并返回副本）
        /// </summary>
        /// <returns>将已选中的GSD文档拷贝到数组返回</returns>
        public JArray GetSelectedFileList()
        {
            // Returns null rather than an empty array when the grid has no rows or no row is
            // checked, so callers must test for null.
            JArray array = null;
            if (dataGridView.Rows == null)
            {
                // ignored
            }
            else if (dataGridView.Rows.Count >= 1)
            {
                array = new JArray();
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if (row.IsNewRow)
                    {

                        continue;
                    }
                    DataGridViewCheckBoxCell cell = row.Cells[5] as DataGridViewCheckBoxCell;
                    // Convert.ToBoolean treats a null cell value as false, so a cell with no value
                    // counts as unchecked.
                    bool isSelected = Convert.ToBoolean(cell.Value);
                    if (isSelected)
                    {
                        JToken oldToken = row.Tag as JToken;
                        if (oldToken == null)
                        {
                            break;
                        }
                        // DeepClone gives the caller independent copies, so editing the returned
                        // array leaves the tokens held by the grid rows unchanged.
                        JToken newToken = oldToken.DeepClone();
                        array.Add(newToken);
                    }
                }
            }
            if (array != null && array.Count > 0)
            {
                return array;
            }
            else
            {
                return null;
            }
        }

        private void selectAllCB_CheckedChanged(object sender, EventArgs e)
        {
            log.Debug("全选按钮选中状态修改事件...");
            // This runs only for a user toggle; when RefreshFileList or the cell handler sets
            // Checked, ShieldEvent is already true and the rows are left alone.
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                bool check = selectAllCB.Checked;
                if (dataGridView.Rows.Count > 0)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (row.IsNewRow)
                        {

                            continue;
                        }
                        if (row.Cells[5] is DataGridViewCheckBoxCell cell)
                        {
                            // Because the shield is up, each of these writes does not make the
                            // cell handler recompute select-all once per row.
                            cell.Value = check;
                        }
                    }
                }

                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            log.Debug("表格单元格值修改事件...");
            // Only the checkbox column at index 5 affects the select-all state.
            if (e.ColumnIndex == 5)
            {
                if (ShieldEvent == false)
                {
                    ShieldEvent = true;
                    // For example, with rows checked true, true, false, the loop stops at the
                    // third row and select-all is cleared; with all three true it is checked; an
                    // empty grid counts as not all checked.
                    bool checkAll = true;
                    if (dataGridView.Rows.Count > 0)
                    {
                        foreach (DataGridViewRow row in dataGridView.Rows)
                        {
                            if (row.IsNewRow)
                            {
                                continue;
                            }
                            if (row.Cells[5] is DataGridViewCheckBoxCell cell)
                            {
                                bool check = (bool)cell.Value;
                                if (check == false)
                                {
                                    checkAll = false;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        checkAll = false;
                    }
                    // The value is set while the shield is up, so selectAllCB_CheckedChanged does
                    // not copy it back onto every row.
                    selectAllCB.Checked = checkAll;

                    ShieldEvent = false;
                }
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // Releases the helper reference when the UI is closed.
            LanguageHelper = null;
        }
    }
}
