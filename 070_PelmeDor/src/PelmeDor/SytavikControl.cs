/*
 * Hosts an explorer UserControl loaded from PelmeDor.UI.dll in the Sytavik folder under the
 * application base directory. The constructor first runs InitializeComponent to set DPI scaling.
 * It then creates PelmeDor.UI.SytavikExplorer in the current AppDomain and docks it to fill this
 * control. If the file is missing, the type is not a UserControl or loading throws, the control
 * stays empty and only a debug message is written.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace PelmeDor
{
    [Guid("92EB904C-26A4-4C96-B5D5-55B86B37212A")]
    [ProgId("PelmeDorControl")]

    [ToolboxItem(false)]
    [ComVisible(true)]
    public class SytavikControl : UserControl
    {
        private IContainer components = null;

        public SytavikControl()
        {
            InitializeComponent();
            try
            {
                AppDomain current = AppDomain.CurrentDomain;
                string _asmPath = Path.Combine(current.BaseDirectory, @"Sytavik\" + "PelmeDor.UI.dll");

                if (File.Exists(_asmPath))
                {
                    // The explorer comes from the Sytavik subfolder under the base directory. A
                    // type that is not a UserControl gives null, which is logged below.
                    var _ctrlBroswer = current.CreateInstanceFromAndUnwrap(_asmPath, "PelmeDor.UI.SytavikExplorer") as UserControl;
                    if (_ctrlBroswer != null)
                    {
                        // Fill docking makes the explorer follow this control's size whenever the
                        // host resizes it.
                        _ctrlBroswer.Dock = DockStyle.Fill;
                        this.Controls.Add(_ctrlBroswer);
                    }
                    else
                    {
                        Debug.WriteLine("错误：无法获取设备资源浏览器");
                    }
                }
                else
                {
                    Debug.WriteLine("错误：文件不存在：" + _asmPath);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("错误：加载设备资源浏览器时发生错误：" + ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent leaves components null, so this branch is skipped. base.Dispose
            // still disposes child controls, including the explorer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SytavikControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "SytavikControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
