/*
 * A container page that shows one PROFINET argument by picking one of eight specialised row
 * controls and hosting it. RenderUI asks the business service at
 * "/Business/Project/GSD/GetValueByReference" for the argument's GSD value item using TGSDId. It
 * stores the value item in the argument token under ValueItem and then chooses a child from the
 * value item's AssignList, the argument's AllowedValues and its DataType. The chosen child
 * receives the same token, renders itself, fills the page and is remembered, so GetArgument can
 * later delegate to it. CloseUI closes every injected child.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// <para>名称:PROFINET参数页控件</para>
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetArgumentPageControl", Type = typeof(ProfiNetArgumentPageControl))]
    public partial class ProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// <para>名称:日志</para>
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 运行时资源

        /// <summary>
        /// <para>名称:事件服务端客户端</para>
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// <para>名称:第一种参数页的方法</para>
        /// </summary>
        [AppResource("ComboBox1ProfiNetArgumentPageControl")]
        public ComboBox1ProfiNetArgumentPageControl PageControl1;

        /// <summary>
        /// <para>名称:第二种参数页的方法</para>
        /// </summary>
        [AppResource("ComboBox2ProfiNetArgumentPageControl")]
        public ComboBox2ProfiNetArgumentPageControl PageControl2;

        /// <summary>
        /// <para>名称:第三种参数页的方法</para>
        /// </summary>
        [AppResource("BitBoxProfiNetArgumentPageControl")]
        public BitBoxProfiNetArgumentPageControl PageControl3;

        /// <summary>
        /// <para>名称:第四种参数页的方法</para>
        /// </summary>
        [AppResource("UnsignedBoxProfiNetArgumentPageControl")]
        public UnsignedBoxProfiNetArgumentPageControl PageControl4;

        /// <summary>
        /// <para>名称:第五种参数页的方法</para>
        /// </summary>
        [AppResource("IntegerBoxProfiNetArgumentPageControl")]
        public IntegerBoxProfiNetArgumentPageControl PageControl5;

        /// <summary>
        /// <para>名称:第六种参数页的方法</para>
        /// </summary>
        [AppResource("FloatBoxProfiNetArgumentPageControl")]
        public FloatBoxProfiNetArgumentPageControl PageControl6;

        /// <summary>
        /// <para>名称:第七种参数页的方法</para>
        /// </summary>
        [AppResource("TextBoxProfiNetArgumentPageControl")]
        public TextBoxProfiNetArgumentPageControl PageControl7;

        /// <summary>
        /// <para>名称:第八种参数页的方法</para>
        /// </summary>
        [AppResource("UnsignedRangeProfiNetArgumentPageControl")]
        public UnsignedRangeProfiNetArgumentPageControl PageControl8;

        #endregion 运行时资源

        /// <summary>
        /// <para>名称:父级类型</para>
        /// </summary>
        object IProfiNetArgumentPageControl.Tag { get => Tag; set => Tag = value; }

        /// <summary>
        /// <para>名称:第几参数页方法</para>
        /// </summary>
        private IProfiNetArgumentPageControl PageControl;

        /// <summary>
        /// <para>名称:构造函数</para>
        /// </summary>
        public ProfiNetArgumentPageControl()
        {
            // Only sets up the empty page. The child is added later by RenderUI.
            InitializeComponent();
        }

        /// <summary>
        /// <para>名称:渲染UI</para>
        /// </summary>
        public void RenderUI()
        {
            // Without a JToken in Tag no child is chosen, and GetArgument then returns null.
            if (!(Tag is JToken jToken))
            {
                return;
            }
            string TGSDId = jToken.Value<string>("TGSDId");
            log.Debug("调用业务模块获取项目的GSD值项");
            // This stays null unless the Success callback assigns a JToken before Request returns.
            // A failed lookup therefore falls through to the choice by AllowedValues and DataType.
            JToken valueItemJToken = null;
            ServerClient.CreateRequest("/Business/Project/GSD/GetValueByReference", TGSDId)
                    .Success((valueItemObject) =>
                    {
                        log.Debug("业务模块成功获取项目的GSD值项");
                        valueItemJToken = valueItemObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功获取项目的GSD值项");
                    })
                    .Request();
            if (valueItemJToken != null)
            {
                // This writes into the caller's token, which every child also receives. The row
                // controls read their tooltip text from ValueItem.Help.
                jToken["ValueItem"] = valueItemJToken;
                if (valueItemJToken["AssignList"] is JArray assignList)
                {
                    // A value item with at least one entry in AssignList takes priority over every
                    // other rule and always selects PageControl1. An empty list falls through to
                    // the checks below.
                    if (assignList.Count > 0)
                    {
                        PageControl1.Tag = jToken;
                        PageControl1.RenderUI();
                        PageControl1.Dock = DockStyle.Fill;
                        Controls.Add(PageControl1);
                        PageControl = PageControl1;
                        return;
                    }
                }
            }
            // Without AllowedValues the choice goes by DataType alone.
            string AllowedValues = jToken.Value<string>("AllowedValues");
            if (string.IsNullOrEmpty(AllowedValues))
            {
                string DataType = jToken.Value<string>("DataType");
                // The tests run in order: exactly "Bit" selects PageControl3, then the prefixes
                // "Unsigned", "Integer" and "Float" select PageControl4, PageControl5 and
                // PageControl6. Anything else, for example a string type, gets the plain text row
                // PageControl7. For instance, "Integer32" goes to PageControl5.
                if (DataType == "Bit")
                {
                    PageControl3.Tag = jToken;
                    PageControl3.RenderUI();
                    PageControl3.Dock = DockStyle.Fill;
                    Controls.Add(PageControl3);
                    PageControl = PageControl3;
                }
                else if (DataType.StartsWith("Unsigned"))
                {
                    PageControl4.Tag = jToken;
                    PageControl4.RenderUI();
                    PageControl4.Dock = DockStyle.Fill;
                    Controls.Add(PageControl4);
                    PageControl = PageControl4;
                }
                else if (DataType.StartsWith("Integer"))
                {
                    PageControl5.Tag = jToken;
                    PageControl5.RenderUI();
                    PageControl5.Dock = DockStyle.Fill;
                    Controls.Add(PageControl5);
                    PageControl = PageControl5;
                }
                else if (DataType.StartsWith("Float"))
                {
                    PageControl6.Tag = jToken;
                    PageControl6.RenderUI();
                    PageControl6.Dock = DockStyle.Fill;
                    Controls.Add(PageControl6);
                    PageControl = PageControl6;
                }
                else
                {
                    PageControl7.Tag = jToken;
                    PageControl7.RenderUI();
                    PageControl7.Dock = DockStyle.Fill;
                    Controls.Add(PageControl7);
                    PageControl = PageControl7;
                }
            }
            else
            {
                // With AllowedValues present, an unsigned type goes to PageControl8 and every
                // other type to PageControl2. For example, "Unsigned8" lands here instead of on
                // PageControl4.
                string DataType = jToken.Value<string>("DataType");
                if (DataType.StartsWith("Unsigned"))
                {
                    PageControl8.Tag = jToken;
                    PageControl8.RenderUI();
                    PageControl8.Dock = DockStyle.Fill;
                    Controls.Add(PageControl8);
                    PageControl = PageControl8;
                }
                else
                {
                    PageControl2.Tag = jToken;
                    PageControl2.RenderUI();
                    PageControl2.Dock = DockStyle.Fill;
                    Controls.Add(PageControl2);
                    PageControl = PageControl2;
                }
            }
        }

        /// <summary>
        /// <para>名称:关闭UI</para>
        /// </summary>
        public void CloseUI()
        {
            // Clearing the active child first makes any later GetArgument return null.
            PageControl = null;
            // Each injected child is closed whether or not it was the one displayed, then
            // released.
            if (PageControl1 != null)
            {
                PageControl1.CloseUI();
                PageControl1 = null;
            }
            if (PageControl2 != null)
            {
                PageControl2.CloseUI();
                PageControl2 = null;
            }
            if (PageControl3 != null)
            {
                PageControl3.CloseUI();
                PageControl3 = null;
            }
            if (PageControl4 != null)
            {
                PageControl4.CloseUI();
                PageControl4 = null;
            }
            if (PageControl5 != null)
            {
                PageControl5.CloseUI();
                PageControl5 = null;
            }
            if (PageControl6 != null)
            {
                PageControl6.CloseUI();
                PageControl6 = null;
            }
            if (PageControl7 != null)
            {
                PageControl7.CloseUI();
                PageControl7 = null;
            }
            if (PageControl8 != null)
            {
                PageControl8.CloseUI();
                PageControl8 = null;
            }
            ServerClient = null;
        }

        /// <summary>
        /// <para>名称:获取参数</para>
        /// </summary>
        /// <returns>返回PROFINET参数</returns>
        public JToken GetArgument()
        {
            // Returns whatever the displayed child returns, or null if RenderUI never chose one.
            JToken jToken = null;
            if (PageControl != null)
            {
                jToken = PageControl.GetArgument();
            }
            return jToken;
        }
    }
}
