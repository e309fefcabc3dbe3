namespace PelmeDor.Common.TMMM.GUI
{
    partial class MemoryInfoPageControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentFLP = new System.Windows.Forms.FlowLayoutPanel();
            this.relationShipGB = new System.Windows.Forms.GroupBox();
            this.lastChildIdTB = new System.Windows.Forms.TextBox();
            this.lastChildIdLB = new System.Windows.Forms.Label();
            this.firstChildIdTB = new System.Windows.Forms.TextBox();
            this.firstChildIdLB = new System.Windows.Forms.Label();
            this.nextIdTB = new System.Windows.Forms.TextBox();
            this.nextIdLB = new System.Windows.Forms.Label();
            this.prevIdTB = new System.Windows.Forms.TextBox();
            this.prevIdLB = new System.Windows.Forms.Label();
            this.parentIdTB = new System.Windows.Forms.TextBox();
            this.parentIdLB = new System.Windows.Forms.Label();
            this.dataIdTB = new System.Windows.Forms.TextBox();
            this.dataIdLB = new System.Windows.Forms.Label();
            this.blockIdTB = new System.Windows.Forms.TextBox();
            this.blockIdLB = new System.Windows.Forms.Label();
            this.addressGB = new System.Windows.Forms.GroupBox();
            this.usedSizeTB = new System.Windows.Forms.TextBox();
            this.usedSizeLB = new System.Windows.Forms.Label();
            this.minSizeTB = new System.Windows.Forms.TextBox();
            this.minSizeLB = new System.Windows.Forms.Label();
            this.sizeTB = new System.Windows.Forms.TextBox();
            this.sizeLB = new System.Windows.Forms.Label();
            this.startIndexTB = new System.Windows.Forms.TextBox();
            this.startIndexLB = new System.Windows.Forms.Label();
            this.descGB = new System.Windows.Forms.GroupBox();
            this.descTB = new System.Windows.Forms.TextBox();
            this.descLB = new System.Windows.Forms.Label();
            this.categoryTB = new System.Windows.Forms.TextBox();
            this.categoryLB = new System.Windows.Forms.Label();
            this.storageAreaTB = new System.Windows.Forms.TextBox();
            this.storageAreaLB = new System.Windows.Forms.Label();
            this.blockTypeTB = new System.Windows.Forms.TextBox();
            this.blockTypeLB = new System.Windows.Forms.Label();
            this.contentTLP.SuspendLayout();
            this.contentFLP.SuspendLayout();
            this.relationShipGB.SuspendLayout();
            this.addressGB.SuspendLayout();
            this.descGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentTLP
            // 
            this.contentTLP.ColumnCount = 3;
            this.contentTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.contentTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 600F));
            this.contentTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.contentTLP.Controls.Add(this.contentFLP, 1, 0);
            this.contentTLP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentTLP.Location = new System.Drawing.Point(0, 0);
            this.contentTLP.Name = "contentTLP";
            this.contentTLP.RowCount = 1;
            this.contentTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.contentTLP.Size = new System.Drawing.Size(611, 727);
            this.contentTLP.TabIndex = 0;
            // 
            // contentFLP
            // 
            this.contentFLP.AutoScroll = true;
            this.contentFLP.Controls.Add(this.relationShipGB);
            this.contentFLP.Controls.Add(this.addressGB);
            this.contentFLP.Controls.Add(this.descGB);
            this.contentFLP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentFLP.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.contentFLP.Location = new System.Drawing.Point(8, 3);
            this.contentFLP.Name = "contentFLP";
            this.contentFLP.Size = new System.Drawing.Size(594, 721);
            this.contentFLP.TabIndex = 11;
            this.contentFLP.WrapContents = false;
            // 
            // relationShipGB
            // 
            this.relationShipGB.Controls.Add(this.lastChildIdTB);
            this.relationShipGB.Controls.Add(this.lastChildIdLB);
            this.relationShipGB.Controls.Add(this.firstChildIdTB);
            this.relationShipGB.Controls.Add(this.firstChildIdLB);
            this.relationShipGB.Controls.Add(this.nextIdTB);
            this.relationShipGB.Controls.Add(this.nextIdLB);
            this.relationShipGB.Controls.Add(this.prevIdTB);
            this.relationShipGB.Controls.Add(this.prevIdLB);
            this.relationShipGB.Controls.Add(this.parentIdTB);
            this.relationShipGB.Controls.Add(this.parentIdLB);
            this.relationShipGB.Controls.Add(this.dataIdTB);
            this.relationShipGB.Controls.Add(this.dataIdLB);
            this.relationShipGB.Controls.Add(this.blockIdTB);
            this.relationShipGB.Controls.Add(this.blockIdLB);
            this.relationShipGB.Location = new System.Drawing.Point(3, 3);
            this.relationShipGB.Name = "relationShipGB";
            this.relationShipGB.Size = new System.Drawing.Size(573, 319);
            this.relationShipGB.TabIndex = 2;
            this.relationShipGB.TabStop = false;
            // 
            // lastChildIdTB
            // 
            this.lastChildIdTB.Location = new System.Drawing.Point(212, 274);
            this.lastChildIdTB.Name = "lastChildIdTB";
            this.lastChildIdTB.ReadOnly = true;
            this.lastChildIdTB.Size = new System.Drawing.Size(330, 21);
            this.lastChildIdTB.TabIndex = 9;
            // 
            // lastChildIdLB
            // 
            this.lastChildIdLB.AutoSize = true;
            this.lastChildIdLB.Location = new System.Drawing.Point(29, 277);
            this.lastChildIdLB.Name = "lastChildIdLB";
            this.lastChildIdLB.Size = new System.Drawing.Size(89, 12);
            this.lastChildIdLB.TabIndex = 2;
            this.lastChildIdLB.Text = "最后一个子项：";
            // 
            // firstChildIdTB
            // 
            this.firstChildIdTB.Location = new System.Drawing.Point(212, 235);
            this.firstChildIdTB.Name = "firstChildIdTB";
            this.firstChildIdTB.ReadOnly = true;
            this.firstChildIdTB.Size = new System.Drawing.Size(330, 21);
            this.firstChildIdTB.TabIndex = 10;
            // 
            // firstChildIdLB
            // 
            this.firstChildIdLB.AutoSize = true;
            this.firstChildIdLB.Location = new System.Drawing.Point(29, 238);
            this.firstChildIdLB.Name = "firstChildIdLB";
            this.firstChildIdLB.Size = new System.Drawing.Size(77, 12);
            this.firstChildIdLB.TabIndex = 3;
            this.firstChildIdLB.Text = "第一个子项：";
            // 
            // nextIdTB
            // 
            this.nextIdTB.Location = new System.Drawing.Point(212, 196);
            this.nextIdTB.Name = "nextIdTB";
            this.nextIdTB.ReadOnly = true;
            this.nextIdTB.Size = new System.Drawing.Size(330, 21);
            this.nextIdTB.TabIndex = 11;
            // 
            // nextIdLB
            // 
            this.nextIdLB.AutoSize = true;
            this.nextIdLB.Location = new System.Drawing.Point(29, 199);
            this.nextIdLB.Name = "nextIdLB";
            this.nextIdLB.Size = new System.Drawing.Size(101, 12);
            this.nextIdLB.TabIndex = 4;
            this.nextIdLB.Text = "下一个兄弟节点：";
            // 
            // prevIdTB
            // 
            this.prevIdTB.Location = new System.Drawing.Point(212, 157);
            this.prevIdTB.Name = "prevIdTB";
            this.prevIdTB.ReadOnly = true;
            this.prevIdTB.Size = new System.Drawing.Size(330, 21);
            this.prevIdTB.TabIndex = 12;
            // 
            // prevIdLB
            // 
            this.prevIdLB.AutoSize = true;
            this.prevIdLB.Location = new System.Drawing.Point(29, 160);
            this.prevIdLB.Name = "prevIdLB";
            this.prevIdLB.Size = new System.Drawing.Size(101, 12);
            this.prevIdLB.TabIndex = 5;
            this.prevIdLB.Text = "上一个兄弟节点：";
            // 
            // parentIdTB
            // 
            this.parentIdTB.Location = new System.Drawing.Point(212, 118);
            this.parentIdTB.Name = "parentIdTB";
            this.parentIdTB.ReadOnly = true;
            this.parentIdTB.Size = new System.Drawing.Size(330, 21);
            this.parentIdTB.TabIndex = 13;
            // 
            // parentIdLB
            // 
            this.parentIdLB.AutoSize = true;
            this.parentIdLB.Location = new System.Drawing.Point(31, 121);
            this.parentIdLB.Name = "parentIdLB";
            this.parentIdLB.Size = new System.Drawing.Size(53, 12);
            this.parentIdLB.TabIndex = 6;
            this.parentIdLB.Text = "父项ID：";
            // 
            // dataIdTB
            // 
            this.dataIdTB.Location = new System.Drawing.Point(212, 79);
            this.dataIdTB.Name = "dataIdTB";
            this.dataIdTB.ReadOnly = true;
            this.dataIdTB.Size = new System.Drawing.Size(330, 21);
            this.dataIdTB.TabIndex = 14;
            // 
            // dataIdLB
            // 
            this.dataIdLB.AutoSize = true;
            this.dataIdLB.Location = new System.Drawing.Point(31, 82);
            this.dataIdLB.Name = "dataIdLB";
            this.dataIdLB.Size = new System.Drawing.Size(65, 12);
            this.dataIdLB.TabIndex = 7;
            this.dataIdLB.Text = "数据项ID：";
            // 
            // blockIdTB
            // 
            this.blockIdTB.Location = new System.Drawing.Point(212, 40);
            this.blockIdTB.Name = "blockIdTB";
            this.blockIdTB.ReadOnly = true;
            this.blockIdTB.Size = new System.Drawing.Size(330, 21);
            this.blockIdTB.TabIndex = 15;
            // 
            // blockIdLB
            // 
            this.blockIdLB.AutoSize = true;
            this.blockIdLB.Location = new System.Drawing.Point(31, 43);
            this.blockIdLB.Name = "blockIdLB";
            this.blockIdLB.Size = new System.Drawing.Size(29, 12);
            this.blockIdLB.TabIndex = 8;
            this.blockIdLB.Text = "Id：";
            // 
            // addressGB
            // 
            this.addressGB.Controls.Add(this.usedSizeTB);
            this.addressGB.Controls.Add(this.usedSizeLB);
            this.addressGB.Controls.Add(this.minSizeTB);
            this.addressGB.Controls.Add(this.minSizeLB);
            this.addressGB.Controls.Add(this.sizeTB);
            this.addressGB.Controls.Add(this.sizeLB);
            this.addressGB.Controls.Add(this.startIndexTB);
            this.addressGB.Controls.Add(this.startIndexLB);
            this.addressGB.Location = new System.Drawing.Point(3, 328);
            this.addressGB.Name = "addressGB";
            this.addressGB.Size = new System.Drawing.Size(570, 188);
            this.addressGB.TabIndex = 3;
            this.addressGB.TabStop = false;
            // 
            // usedSizeTB
            // 
            this.usedSizeTB.Location = new System.Drawing.Point(212, 148);
            this.usedSizeTB.Name = "usedSizeTB";
            this.usedSizeTB.ReadOnly = true;
            this.usedSizeTB.Size = new System.Drawing.Size(330, 21);
            this.usedSizeTB.TabIndex = 6;
            // 
            // usedSizeLB
            // 
            this.usedSizeLB.AutoSize = true;
            this.usedSizeLB.Location = new System.Drawing.Point(31, 151);
            this.usedSizeLB.Name = "usedSizeLB";
            this.usedSizeLB.Size = new System.Drawing.Size(53, 12);
            this.usedSizeLB.TabIndex = 2;
            this.usedSizeLB.Text = "已使用：";
            // 
            // minSizeTB
            // 
            this.minSizeTB.Location = new System.Drawing.Point(212, 109);
            this.minSizeTB.Name = "minSizeTB";
            this.minSizeTB.ReadOnly = true;
            this.minSizeTB.Size = new System.Drawing.Size(330, 21);
            this.minSizeTB.TabIndex = 7;
            // 
            // minSizeLB
            // 
            this.minSizeLB.AutoSize = true;
            this.minSizeLB.Location = new System.Drawing.Point(29, 112);
            this.minSizeLB.Name = "minSizeLB";
            this.minSizeLB.Size = new System.Drawing.Size(65, 12);
            this.minSizeLB.TabIndex = 3;
            this.minSizeLB.Text = "最小容量：";
            // 
            // sizeTB
            // 
            this.sizeTB.Location = new System.Drawing.Point(212, 70);
            this.sizeTB.Name = "sizeTB";
            this.sizeTB.ReadOnly = true;
            this.sizeTB.Size = new System.Drawing.Size(330, 21);
            this.sizeTB.TabIndex = 8;
            // 
            // sizeLB
            // 
            this.sizeLB.AutoSize = true;
            this.sizeLB.Location = new System.Drawing.Point(31, 73);
            this.sizeLB.Name = "sizeLB";
            this.sizeLB.Size = new System.Drawing.Size(41, 12);
            this.sizeLB.TabIndex = 4;
            this.sizeLB.Text = "容量：";
            // 
            // startIndexTB
            // 
            this.startIndexTB.Location = new System.Drawing.Point(212, 31);
            this.startIndexTB.Name = "startIndexTB";
            this.startIndexTB.ReadOnly = true;
            this.startIndexTB.Size = new System.Drawing.Size(330, 21);
            this.startIndexTB.TabIndex = 9;
            // 
            // startIndexLB
            // 
            this.startIndexLB.AutoSize = true;
            this.startIndexLB.Location = new System.Drawing.Point(29, 34);
            this.startIndexLB.Name = "startIndexLB";
            this.startIndexLB.Size = new System.Drawing.Size(125, 12);
            this.startIndexLB.TabIndex = 5;
            this.startIndexLB.Text = "在父项中的起始地址：";
            // 
            // descGB
            // 
            this.descGB.Controls.Add(this.descTB);
            this.descGB.Controls.Add(this.descLB);
            this.descGB.Controls.Add(this.categoryTB);
            this.descGB.Controls.Add(this.categoryLB);
            this.descGB.Controls.Add(this.storageAreaTB);
            this.descGB.Controls.Add(this.storageAreaLB);
            this.descGB.Controls.Add(this.blockTypeTB);
            this.descGB.Controls.Add(this.blockTypeLB);
            this.descGB.Location = new System.Drawing.Point(3, 522);
            this.descGB.Name = "descGB";
            this.descGB.Size = new System.Drawing.Size(570, 190);
            this.descGB.TabIndex = 4;
            this.descGB.TabStop = false;
            // 
            // descTB
            // 
            this.descTB.Location = new System.Drawing.Point(212, 147);
            this.descTB.Name = "descTB";
            this.descTB.ReadOnly = true;
            this.descTB.Size = new System.Drawing.Size(330, 21);
            this.descTB.TabIndex = 6;
            // 
            // descLB
            // 
            this.descLB.AutoSize = true;
            this.descLB.Location = new System.Drawing.Point(29, 150);
            this.descLB.Name = "descLB";
            this.descLB.Size = new System.Drawing.Size(41, 12);
            this.descLB.TabIndex = 2;
            this.descLB.Text = "备注：";
            // 
            // categoryTB
            // 
            this.categoryTB.Location = new System.Drawing.Point(212, 108);
            this.categoryTB.Name = "categoryTB";
            this.categoryTB.ReadOnly = true;
            this.categoryTB.Size = new System.Drawing.Size(330, 21);
            this.categoryTB.TabIndex = 7;
            // 
            // categoryLB
            // 
            this.categoryLB.AutoSize = true;
            this.categoryLB.Location = new System.Drawing.Point(31, 111);
            this.categoryLB.Name = "categoryLB";
            this.categoryLB.Size = new System.Drawing.Size(77, 12);
            this.categoryLB.TabIndex = 3;
            this.categoryLB.Text = "内存块标志：";
            // 
            // storageAreaTB
            // 
            this.storageAreaTB.Location = new System.Drawing.Point(212, 69);
            this.storageAreaTB.Name = "storageAreaTB";
            this.storageAreaTB.ReadOnly = true;
            this.storageAreaTB.Size = new System.Drawing.Size(330, 21);
            this.storageAreaTB.TabIndex = 8;
            // 
            // storageAreaLB
            // 
            this.storageAreaLB.AutoSize = true;
            this.storageAreaLB.Location = new System.Drawing.Point(31, 72);
            this.storageAreaLB.Name = "storageAreaLB";
            this.storageAreaLB.Size = new System.Drawing.Size(65, 12);
            this.storageAreaLB.TabIndex = 4;
            this.storageAreaLB.Text = "存储区域：";
            // 
            // blockTypeTB
            // 
            this.blockTypeTB.Location = new System.Drawing.Point(212, 30);
            this.blockTypeTB.Name = "blockTypeTB";
            this.blockTypeTB.ReadOnly = true;
            this.blockTypeTB.Size = new System.Drawing.Size(330, 21);
            this.blockTypeTB.TabIndex = 9;
            // 
            // blockTypeLB
            // 
            this.blockTypeLB.AutoSize = true;
            this.blockTypeLB.Location = new System.Drawing.Point(31, 33);
            this.blockTypeLB.Name = "blockTypeLB";
            this.blockTypeLB.Size = new System.Drawing.Size(77, 12);
            this.blockTypeLB.TabIndex = 5;
            this.blockTypeLB.Text = "内存块类型：";
            // 
            // MemoryInfoPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentTLP);
            this.Name = "MemoryInfoPageControl";
            this.Size = new System.Drawing.Size(611, 727);
            this.contentTLP.ResumeLayout(false);
            this.contentFLP.ResumeLayout(false);
            this.relationShipGB.ResumeLayout(false);
            this.relationShipGB.PerformLayout();
            this.addressGB.ResumeLayout(false);
            this.addressGB.PerformLayout();
            this.descGB.ResumeLayout(false);
            this.descGB.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.FlowLayoutPanel contentFLP;
        private System.Windows.Forms.GroupBox relationShipGB;
        private System.Windows.Forms.TextBox lastChildIdTB;
        private System.Windows.Forms.Label lastChildIdLB;
        private System.Windows.Forms.TextBox firstChildIdTB;
        private System.Windows.Forms.Label firstChildIdLB;
        private System.Windows.Forms.TextBox nextIdTB;
        private System.Windows.Forms.Label nextIdLB;
        private System.Windows.Forms.TextBox prevIdTB;
        private System.Windows.Forms.Label prevIdLB;
        private System.Windows.Forms.TextBox parentIdTB;
        private System.Windows.Forms.Label parentIdLB;
        private System.Windows.Forms.TextBox dataIdTB;
        private System.Windows.Forms.Label dataIdLB;
        private System.Windows.Forms.TextBox blockIdTB;
        private System.Windows.Forms.Label blockIdLB;
        private System.Windows.Forms.GroupBox addressGB;
        private System.Windows.Forms.TextBox usedSizeTB;
        private System.Windows.Forms.Label usedSizeLB;
        private System.Windows.Forms.TextBox minSizeTB;
        private System.Windows.Forms.Label minSizeLB;
        private System.Windows.Forms.TextBox sizeTB;
        private System.Windows.Forms.Label sizeLB;
        private System.Windows.Forms.TextBox startIndexTB;
        private System.Windows.Forms.Label startIndexLB;
        private System.Windows.Forms.GroupBox descGB;
        private System.Windows.Forms.TextBox descTB;
        private System.Windows.Forms.Label descLB;
        private System.Windows.Forms.TextBox categoryTB;
        private System.Windows.Forms.Label categoryLB;
        private System.Windows.Forms.TextBox storageAreaTB;
        private System.Windows.Forms.Label storageAreaLB;
        private System.Windows.Forms.TextBox blockTypeTB;
        private System.Windows.Forms.Label blockTypeLB;
    }
}
