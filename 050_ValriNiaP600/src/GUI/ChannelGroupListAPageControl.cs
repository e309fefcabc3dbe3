/*
 * Shows one fixed channel group and up to fifteen positioned channel groups as a vertical stack of
 * 200-pixel panels, and gathers their checked settings into one summary node. RenderUI reads the
 * ModuleList array from the JToken in Tag and routes each entry by its PositionName: "0" goes to
 * the fixed DX page and "1" to "15" go to the other pages. It then renders every child page and
 * docks it into its panel. Check needs the position map that RenderUI builds; it asks each child
 * for its result and totals their channel counts. CloseUI closes the children and drops all
 * references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.GUI
{
    [
        ToolboxItem(false),
        AppUI(Name = "ChannelGroupListAPageControl", Type = typeof(ChannelGroupListAPageControl))
    ]
    public class ChannelGroupListAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 成员
        /// <summary>
        /// None of the sixteen page fields is created in this class. RenderUI, Check and CloseUI
        /// use them directly, so they must already be assigned when those methods run.
        /// </summary>
        [AppResource("DXChannelGroupAPageControl")]
        public DXChannelGroupAPageControl PageControl1;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl2;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl3;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl4;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl5;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl6;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl7;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl8;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl9;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl10;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl11;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl12;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl13;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl14;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl15;
        [AppResource("ChannelGroupAPageControl")]
        public ChannelGroupAPageControl PageControl16;

        /// <summary>
        /// Maps the position strings "1" to "15" to PageControl2 to PageControl16. It stays null
        /// until RenderUI gets past its Tag check. Check iterates this map, and CloseUI closes the
        /// variable pages only through it.
        /// </summary>
        private Dictionary<string, ChannelGroupAPageControl> __PositionDictionary = null;
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public ChannelGroupListAPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 配置界面数据
        /// </summary>
        public void RenderUI()
        {
            #region 根据TAG数据配置
            //TAG应该是JToken类型的数据
            JToken moduleListNode = Tag as JToken;
            if (moduleListNode == null) return;

            #region 放入容器
            // The map is rebuilt on every render, so it always holds exactly these fifteen keys.
            // Keeping it filled matters because Check only sees the variable pages that are listed
            // here.
            __PositionDictionary = new Dictionary<string, ChannelGroupAPageControl>();
            __PositionDictionary.Add("1", PageControl2);
            __PositionDictionary.Add("2", PageControl3);
            __PositionDictionary.Add("3", PageControl4);
            __PositionDictionary.Add("4", PageControl5);
            __PositionDictionary.Add("5", PageControl6);
            __PositionDictionary.Add("6", PageControl7);
            __PositionDictionary.Add("7", PageControl8);
            __PositionDictionary.Add("8", PageControl9);
            __PositionDictionary.Add("9", PageControl10);
            __PositionDictionary.Add("10", PageControl11);
            __PositionDictionary.Add("11", PageControl12);
            __PositionDictionary.Add("12", PageControl13);
            __PositionDictionary.Add("13", PageControl14);
            __PositionDictionary.Add("14", PageControl15);
            __PositionDictionary.Add("15", PageControl16);
            #endregion
            #region 重置所有子UI
            JArray moduleArray = moduleListNode["ModuleList"] as JArray;
            // When ModuleList is missing or empty, no child gets a new Tag. Every page is still
            // rendered and added below with whatever Tag it already held.
            if (moduleArray != null && moduleArray.Count >= 1)
            {
                foreach (JToken jToken in moduleArray)
                {
                    // Each entry is routed by its PositionName string. Entries with an empty or
                    // missing name are logged and skipped.
                    string position = jToken.Value<string>("PositionName");
                    if (string.IsNullOrEmpty(position))
                    {
                        log.Error("无法获取通道分组的位置");
                        continue;
                    }
                    //位置0固定为缺省通道分组
                    if (position == "0")
                    {
                        // When two entries share a position, the later one overwrites the Tag set
                        // by the earlier one.
                        PageControl1.Tag = jToken;
                        continue;
                    }
                    //位置1-15为可变位置的通道分组
                    if (__PositionDictionary.ContainsKey(position))
                    {
                        // The indexer here cannot throw, because ContainsKey was checked just
                        // above.
                        ChannelGroupAPageControl pageControl =
                            __PositionDictionary[position];
                        pageControl.Tag = jToken;
                    }
                    else
                    {
                        // Any name outside "0" to "15", for example "16" or " 3", is logged and
                        // ignored. That page keeps no entry from this list.
                        log.Error("不支持该位置: Position: {0}", position);
                        continue;
                    }
                }
            }
            //固定的缺省通道组渲染
            PageControl1.RenderUI();
            // Docking to Fill with zero margin lets each page fill its fixed-height panel.
            PageControl1.Dock = DockStyle.Fill;
            PageControl1.Margin = new Padding() { All = 0 };
            //可变的通道列表渲染
            foreach (string position in __PositionDictionary.Keys)
            {
                ChannelGroupAPageControl pageControl =
                    __PositionDictionary[position];
                // Each page is told its own key before it renders. The page at key "3" is
                // PageControl4, which sits in groupPanel4, the fourth row.
                pageControl.Position = position;
                pageControl.RenderUI();
                pageControl.Dock = DockStyle.Fill;
                pageControl.Margin = new Padding { All = 0 };
            }
            #endregion
            #region 向界面中添加子UI
            // Panel n always receives PageControl n, so panel 1 holds the fixed group and panels 2
            // to 16 hold positions "1" to "15".
            groupPanel1.Controls.Add(PageControl1);
            groupPanel2.Controls.Add(PageControl2);
            groupPanel3.Controls.Add(PageControl3);
            groupPanel4.Controls.Add(PageControl4);
            groupPanel5.Controls.Add(PageControl5);
            groupPanel6.Controls.Add(PageControl6);
            groupPanel7.Controls.Add(PageControl7);
            groupPanel8.Controls.Add(PageControl8);
            groupPanel9.Controls.Add(PageControl9);
            groupPanel10.Controls.Add(PageControl10);
            groupPanel11.Controls.Add(PageControl11);
            groupPanel12.Controls.Add(PageControl12);
            groupPanel13.Controls.Add(PageControl13);
            groupPanel14.Controls.Add(PageControl14);
            groupPanel15.Controls.Add(PageControl15);
            groupPanel16.Controls.Add(PageControl16);
            #endregion
            #endregion
        }
        /// <summary>
        /// 检测数据
        /// </summary>
        /// <returns>成功返回数据；失败返回空</returns>
        public JToken Check()
        {
            // The method returns null on any failure. A non-null result means every child page
            // with a result passed its check.
            JToken resultNode = null;
            #region 检测数据
            //通道分组模块列表
            JToken tlpNode = Tag as JToken;
            if (tlpNode == null) return resultNode;
            int channelGroupCount = 0;
            int validDICount = 0;
            int validDOCount = 0;
            int validAOCount = 0;
            int validAICount = 0;
            bool correctData = true;
            JArray moduleArray = new JArray();
            #region 检測固定的通道分组
            // The fixed group is required. A null result, or a result whose Check is false, fails
            // the whole method.
            JToken jToken = PageControl1.Check();
            if (jToken == null)
            {
                return resultNode;
            }
            else
            {
                bool check = jToken.Value<bool>("Check");
                if (check == false)
                {
                    return resultNode;
                }
                // A group without UpdateGroupParam still passes, but it adds nothing to the counts
                // or to the module list.
                JToken updateGroupNode = jToken["UpdateGroupParam"];
                if (updateGroupNode != null)
                {
                    int doCount = updateGroupNode.Value<int>("DOCount");
                    int diCount = updateGroupNode.Value<int>("DICount");
                    int aoCount = updateGroupNode.Value<int>("AOCount");
                    int aiCount = updateGroupNode.Value<int>("AICount");
                    validDOCount = validDOCount + doCount;
                    validDICount = validDICount + diCount;
                    validAOCount = validAOCount + aoCount;
                    validAICount = validAICount + aiCount;
                    moduleArray.Add(updateGroupNode);
                    channelGroupCount++;
                }
            }
            #endregion
            #region 检测可变的通道分组
            // A variable page returning null is treated as empty and skipped. One page whose Check
            // is false discards everything collected so far and fails the method.
            foreach (string positionName in __PositionDictionary.Keys)
            {
                ChannelGroupAPageControl channelGroupControl = __PositionDictionary[positionName];
                JToken subNode = channelGroupControl.Check();
                if (subNode == null) continue;
                bool check = subNode.Value<bool>("Check");
                if (check == false)
                {
                    correctData = false;
                    moduleArray.Clear();
                    moduleArray = null;
                    break;
                }
                JToken updateGroupNode = subNode["UpdateGroupParam"];
                if (updateGroupNode != null)
                {
                    int doCount = updateGroupNode.Value<int>("DOCount");
                    int diCount = updateGroupNode.Value<int>("DICount");
                    int aoCount = updateGroupNode.Value<int>("AOCount");
                    int aiCount = updateGroupNode.Value<int>("AICount");
                    validDOCount = validDOCount + doCount;
                    validDICount = validDICount + diCount;
                    validAOCount = validAOCount + aoCount;
                    validAICount = validAICount + aiCount;
                    moduleArray.Add(updateGroupNode);
                    channelGroupCount++;
                }
            }
            if (!correctData) return resultNode;
            #endregion
            // Counts are stored as strings. For example, if the fixed group has DICount 8 and
            // DOCount 4, and one variable group has DICount 16, then Number is "2", Disperse is
            // "24" and Coil is "4".
            string aINumber = channelGroupCount.ToString();
            string dINumber = validDICount.ToString();
            string dONumber = validDOCount.ToString();
            string aONumber = validAOCount.ToString();
            string aINumber1 = validAICount.ToString();
            resultNode = new JObject();
            resultNode["Number"] = aINumber; //通道分组的数量
            resultNode["Disperse"] = dINumber; //离散
            resultNode["Coil"] = dONumber;  //线圈
            // Input carries the AI total and Hold carries the AO total.
            resultNode["Input"] = aINumber1; //输入
            resultNode["Hold"] = aONumber; //保持

            // ModuleList is added only when at least one group supplied UpdateGroupParam.
            // Otherwise the result holds only the five count fields.
            if (moduleArray != null && moduleArray.Count > 0)
            {
                resultNode["ModuleList"] = moduleArray;
            }
            #endregion
            return resultNode;
        }
        #region 释放
        /// <summary>
        /// 释放所有资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(
            bool disposing)
        {
            // Only the designer container is disposed here; the child pages are released through
            // CloseUI.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            // Each page gets CloseUI before its field is nulled. PageControl2 to PageControl16 are
            // closed only through the map, so if RenderUI never built it they are only nulled
            // here.
            if (PageControl1 != null)
            {
                PageControl1.CloseUI();
                PageControl1 = null;
            }
            if (__PositionDictionary != null)
            {
                if (__PositionDictionary.Count>0)
                {
                    foreach (string position in __PositionDictionary.Keys)
                    {
                        ChannelGroupAPageControl channelGroupControl = __PositionDictionary[position];
                        channelGroupControl.CloseUI();
                    }
                    __PositionDictionary.Clear();
                }
                __PositionDictionary = null;
            }

            // These nulls drop the field references even when the map was already null.
            PageControl2 = null;
            PageControl3 = null;
            PageControl4 = null;
            PageControl5 = null;
            PageControl6 = null;
            PageControl7 = null;
            PageControl8 = null;
            PageControl9 = null;
            PageControl10 = null;
            PageControl11 = null;
            PageControl12 = null;
            PageControl13 = null;
            PageControl14 = null;
            PageControl15 = null;
            PageControl16 = null;
        }
        #endregion

        #region Visual Studio Form Designer
        private IContainer components = null;

        private TableLayoutPanel centerTLP;
        private TableLayoutPanel leftTLP;
        private Panel groupPanel1;
        private Panel groupPanel2;
        private Panel groupPanel3;
        private Panel groupPanel4;
        private Panel groupPanel5;
        private Panel groupPanel6;
        private Panel groupPanel7;
        private Panel groupPanel8;
        private Panel groupPanel9;
        private Panel groupPanel10;
        private Panel groupPanel11;
        private Panel groupPanel12;
        private Panel groupPanel13;
        private Panel groupPanel14;
        private Panel groupPanel15;
        private Panel groupPanel16;

        /// <summary>
        /// The left table has sixteen 200-pixel rows plus a final percent row, which gives 3200
        /// pixels, matching the control's height and MinimumSize; AutoScroll lets the stack scroll.
        /// Each panel measures 608 by 194 because the default 3-pixel cell margins are subtracted.
        /// The outer table keeps an empty 10-pixel right column.
        /// </summary>
        private void InitializeComponent()
        {
            this.centerTLP = new TableLayoutPanel();
            this.leftTLP = new TableLayoutPanel();
            this.groupPanel1 = new Panel();
            this.groupPanel2 = new Panel();
            this.groupPanel3 = new Panel();
            this.groupPanel4 = new Panel();
            this.groupPanel5 = new Panel();
            this.groupPanel6 = new Panel();
            this.groupPanel7 = new Panel();
            this.groupPanel8 = new Panel();
            this.groupPanel9 = new Panel();
            this.groupPanel10 = new Panel();
            this.groupPanel11 = new Panel();
            this.groupPanel12 = new Panel();
            this.groupPanel13 = new Panel();
            this.groupPanel14 = new Panel();
            this.groupPanel15 = new Panel();
            this.groupPanel16 = new Panel();
            this.centerTLP.SuspendLayout();
            this.leftTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            this.centerTLP.ColumnCount = 2;
            this.centerTLP.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.centerTLP.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.centerTLP.Controls.Add(this.leftTLP, 0, 0);
            this.centerTLP.Dock = DockStyle.Fill;
            this.centerTLP.Location = new Point(0, 0);
            this.centerTLP.Margin = new Padding(0);
            this.centerTLP.Name = "centerTLP";
            this.centerTLP.RowCount = 1;
            this.centerTLP.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.centerTLP.Size = new Size(624, 3200);
            this.centerTLP.TabIndex = 0;
            // 
            // leftTLP
            // 
            this.leftTLP.ColumnCount = 1;
            this.leftTLP.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.leftTLP.Controls.Add(this.groupPanel1, 0, 0);
            this.leftTLP.Controls.Add(this.groupPanel2, 0, 1);
            this.leftTLP.Controls.Add(this.groupPanel3, 0, 2);
            this.leftTLP.Controls.Add(this.groupPanel4, 0, 3);
            this.leftTLP.Controls.Add(this.groupPanel5, 0, 4);
            this.leftTLP.Controls.Add(this.groupPanel6, 0, 5);
            this.leftTLP.Controls.Add(this.groupPanel7, 0, 6);
            this.leftTLP.Controls.Add(this.groupPanel8, 0, 7);
            this.leftTLP.Controls.Add(this.groupPanel9, 0, 8);
            this.leftTLP.Controls.Add(this.groupPanel10, 0, 9);
            this.leftTLP.Controls.Add(this.groupPanel11, 0, 10);
            this.leftTLP.Controls.Add(this.groupPanel12, 0, 11);
            this.leftTLP.Controls.Add(this.groupPanel13, 0, 12);
            this.leftTLP.Controls.Add(this.groupPanel14, 0, 13);
            this.leftTLP.Controls.Add(this.groupPanel15, 0, 14);
            this.leftTLP.Controls.Add(this.groupPanel16, 0, 15);
            this.leftTLP.Dock = DockStyle.Fill;
            this.leftTLP.Location = new Point(0, 0);
            this.leftTLP.Margin = new Padding(0);
            this.leftTLP.Name = "leftTLP";
            this.leftTLP.RowCount = 17;
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Absolute, 200F));
            this.leftTLP.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.leftTLP.Size = new Size(614, 3200);
            this.leftTLP.TabIndex = 0;
            // 
            // groupPanel1
            // 
            this.groupPanel1.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel1.Dock = DockStyle.Fill;
            this.groupPanel1.Location = new Point(3, 3);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new Size(608, 194);
            this.groupPanel1.TabIndex = 0;
            // 
            // groupPanel2
            // 
            this.groupPanel2.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel2.Dock = DockStyle.Fill;
            this.groupPanel2.Location = new Point(3, 203);
            this.groupPanel2.Name = "groupPanel2";
            this.groupPanel2.Size = new Size(608, 194);
            this.groupPanel2.TabIndex = 1;
            // 
            // groupPanel3
            // 
            this.groupPanel3.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel3.Dock = DockStyle.Fill;
            this.groupPanel3.Location = new Point(3, 403);
            this.groupPanel3.Name = "groupPanel3";
            this.groupPanel3.Size = new Size(608, 194);
            this.groupPanel3.TabIndex = 2;
            // 
            // groupPanel4
            // 
            this.groupPanel4.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel4.Dock = DockStyle.Fill;
            this.groupPanel4.Location = new Point(3, 603);
            this.groupPanel4.Name = "groupPanel4";
            this.groupPanel4.Size = new Size(608, 194);
            this.groupPanel4.TabIndex = 3;
            // 
            // groupPanel5
            // 
            this.groupPanel5.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel5.Dock = DockStyle.Fill;
            this.groupPanel5.Location = new Point(3, 803);
            this.groupPanel5.Name = "groupPanel5";
            this.groupPanel5.Size = new Size(608, 194);
            this.groupPanel5.TabIndex = 4;
            // 
            // groupPanel6
            // 
            this.groupPanel6.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel6.Dock = DockStyle.Fill;
            this.groupPanel6.Location = new Point(3, 1003);
            this.groupPanel6.Name = "groupPanel6";
            this.groupPanel6.Size = new Size(608, 194);
            this.groupPanel6.TabIndex = 5;
            // 
            // groupPanel7
            // 
            this.groupPanel7.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel7.Dock = DockStyle.Fill;
            this.groupPanel7.Location = new Point(3, 1203);
            this.groupPanel7.Name = "groupPanel7";
            this.groupPanel7.Size = new Size(608, 194);
            this.groupPanel7.TabIndex = 6;
            // 
            // groupPanel8
            // 
            this.groupPanel8.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel8.Dock = DockStyle.Fill;
            this.groupPanel8.Location = new Point(3, 1403);
            this.groupPanel8.Name = "groupPanel8";
            this.groupPanel8.Size = new Size(608, 194);
            this.groupPanel8.TabIndex = 7;
            // 
            // groupPanel9
            // 
            this.groupPanel9.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel9.Dock = DockStyle.Fill;
            this.groupPanel9.Location = new Point(3, 1603);
            this.groupPanel9.Name = "groupPanel9";
            this.groupPanel9.Size = new Size(608, 194);
            this.groupPanel9.TabIndex = 8;
            // 
            // groupPanel10
            // 
            this.groupPanel10.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel10.Dock = DockStyle.Fill;
            this.groupPanel10.Location = new Point(3, 1803);
            this.groupPanel10.Name = "groupPanel10";
            this.groupPanel10.Size = new Size(608, 194);
            this.groupPanel10.TabIndex = 9;
            // 
            // groupPanel11
            // 
            this.groupPanel11.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel11.Dock = DockStyle.Fill;
            this.groupPanel11.Location = new Point(3, 2003);
            this.groupPanel11.Name = "groupPanel11";
            this.groupPanel11.Size = new Size(608, 194);
            this.groupPanel11.TabIndex = 10;
            // 
            // groupPanel12
            // 
            this.groupPanel12.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel12.Dock = DockStyle.Fill;
            this.groupPanel12.Location = new Point(3, 2203);
            this.groupPanel12.Name = "groupPanel12";
            this.groupPanel12.Size = new Size(608, 194);
            this.groupPanel12.TabIndex = 11;
            // 
            // groupPanel13
            // 
            this.groupPanel13.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel13.Dock = DockStyle.Fill;
            this.groupPanel13.Location = new Point(3, 2403);
            this.groupPanel13.Name = "groupPanel13";
            this.groupPanel13.Size = new Size(608, 194);
            this.groupPanel13.TabIndex = 12;
            // 
            // groupPanel14
            // 
            this.groupPanel14.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel14.Dock = DockStyle.Fill;
            this.groupPanel14.Location = new Point(3, 2603);
            this.groupPanel14.Name = "groupPanel14";
            this.groupPanel14.Size = new Size(608, 194);
            this.groupPanel14.TabIndex = 13;
            // 
            // groupPanel15
            // 
            this.groupPanel15.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel15.Dock = DockStyle.Fill;
            this.groupPanel15.Location = new Point(3, 2803);
            this.groupPanel15.Name = "groupPanel15";
            this.groupPanel15.Size = new Size(608, 194);
            this.groupPanel15.TabIndex = 14;
            // 
            // groupPanel16
            // 
            this.groupPanel16.BorderStyle = BorderStyle.Fixed3D;
            this.groupPanel16.Dock = DockStyle.Fill;
            this.groupPanel16.Location = new Point(3, 3003);
            this.groupPanel16.Name = "groupPanel16";
            this.groupPanel16.Size = new Size(608, 194);
            this.groupPanel16.TabIndex = 15;
            // 
            // ChannelGroupListAPageControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this.centerTLP);
            this.MinimumSize = new Size(0, 3200);
            this.Name = "ChannelGroupListAPageControl";
            this.Size = new Size(624, 3200);
            this.centerTLP.ResumeLayout(false);
            this.leftTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
