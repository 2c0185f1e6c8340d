namespace SysMain
{
    partial class FrmMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pMain = new System.Windows.Forms.Panel();
            this.pCenter = new System.Windows.Forms.Panel();
            this.TabMain = new System.Windows.Forms.TabControl();
            this.pBottom = new System.Windows.Forms.Panel();
            this.Pnl3 = new System.Windows.Forms.Panel();
            this.lbOrg = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Pnl2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.lbUser = new System.Windows.Forms.Label();
            this.Pnl1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.pTop = new System.Windows.Forms.Panel();
            this.MenuTop = new System.Windows.Forms.MenuStrip();
            this.pMain.SuspendLayout();
            this.pCenter.SuspendLayout();
            this.pBottom.SuspendLayout();
            this.Pnl3.SuspendLayout();
            this.Pnl2.SuspendLayout();
            this.Pnl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pMain
            // 
            this.pMain.Controls.Add(this.pCenter);
            this.pMain.Controls.Add(this.pBottom);
            this.pMain.Controls.Add(this.pTop);
            this.pMain.Location = new System.Drawing.Point(151, 125);
            this.pMain.Margin = new System.Windows.Forms.Padding(4);
            this.pMain.Name = "pMain";
            this.pMain.Size = new System.Drawing.Size(799, 490);
            this.pMain.TabIndex = 3;
            // 
            // pCenter
            // 
            this.pCenter.Controls.Add(this.TabMain);
            this.pCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pCenter.Location = new System.Drawing.Point(0, 0);
            this.pCenter.Margin = new System.Windows.Forms.Padding(4);
            this.pCenter.Name = "pCenter";
            this.pCenter.Size = new System.Drawing.Size(799, 451);
            this.pCenter.TabIndex = 7;
            // 
            // TabMain
            // 
            this.TabMain.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.TabMain.Location = new System.Drawing.Point(133, 106);
            this.TabMain.Margin = new System.Windows.Forms.Padding(4);
            this.TabMain.Name = "TabMain";
            this.TabMain.SelectedIndex = 0;
            this.TabMain.Size = new System.Drawing.Size(400, 244);
            this.TabMain.TabIndex = 0;
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(83)))), ((int)(((byte)(83)))));
            this.pBottom.Controls.Add(this.Pnl3);
            this.pBottom.Controls.Add(this.Pnl2);
            this.pBottom.Controls.Add(this.Pnl1);
            this.pBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pBottom.ForeColor = System.Drawing.SystemColors.Control;
            this.pBottom.Location = new System.Drawing.Point(0, 451);
            this.pBottom.Margin = new System.Windows.Forms.Padding(4);
            this.pBottom.Name = "pBottom";
            this.pBottom.Size = new System.Drawing.Size(799, 39);
            this.pBottom.TabIndex = 1;
            // 
            // Pnl3
            // 
            this.Pnl3.Controls.Add(this.lbOrg);
            this.Pnl3.Controls.Add(this.label3);
            this.Pnl3.Location = new System.Drawing.Point(643, 5);
            this.Pnl3.Name = "Pnl3";
            this.Pnl3.Size = new System.Drawing.Size(200, 32);
            this.Pnl3.TabIndex = 8;
            // 
            // lbOrg
            // 
            this.lbOrg.AutoSize = true;
            this.lbOrg.Location = new System.Drawing.Point(63, 9);
            this.lbOrg.Name = "lbOrg";
            this.lbOrg.Size = new System.Drawing.Size(47, 15);
            this.lbOrg.TabIndex = 5;
            this.lbOrg.Text = "lbOrg";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "组织:";
            // 
            // Pnl2
            // 
            this.Pnl2.Controls.Add(this.label2);
            this.Pnl2.Controls.Add(this.lbUser);
            this.Pnl2.Location = new System.Drawing.Point(333, 5);
            this.Pnl2.Name = "Pnl2";
            this.Pnl2.Size = new System.Drawing.Size(273, 31);
            this.Pnl2.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "登陆用户:";
            // 
            // lbUser
            // 
            this.lbUser.AutoSize = true;
            this.lbUser.Location = new System.Drawing.Point(91, 8);
            this.lbUser.Name = "lbUser";
            this.lbUser.Size = new System.Drawing.Size(55, 15);
            this.lbUser.TabIndex = 3;
            this.lbUser.Text = "lbUser";
            // 
            // Pnl1
            // 
            this.Pnl1.Controls.Add(this.label1);
            this.Pnl1.Controls.Add(this.lbTime);
            this.Pnl1.Location = new System.Drawing.Point(6, 7);
            this.Pnl1.Name = "Pnl1";
            this.Pnl1.Size = new System.Drawing.Size(290, 29);
            this.Pnl1.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "系统时间:";
            // 
            // lbTime
            // 
            this.lbTime.AutoSize = true;
            this.lbTime.Location = new System.Drawing.Point(84, 7);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(55, 15);
            this.lbTime.TabIndex = 1;
            this.lbTime.Text = "lbTime";
            // 
            // pTop
            // 
            this.pTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pTop.Location = new System.Drawing.Point(0, 0);
            this.pTop.Margin = new System.Windows.Forms.Padding(4);
            this.pTop.Name = "pTop";
            this.pTop.Size = new System.Drawing.Size(799, 0);
            this.pTop.TabIndex = 0;
            // 
            // MenuTop
            // 
            this.MenuTop.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.MenuTop.Location = new System.Drawing.Point(0, 40);
            this.MenuTop.Name = "MenuTop";
            this.MenuTop.Size = new System.Drawing.Size(1087, 28);
            this.MenuTop.TabIndex = 4;
            this.MenuTop.Text = "menuStrip1";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1087, 800);
            this.Controls.Add(this.pMain);
            this.Controls.Add(this.MenuTop);
            this.MainMenuStrip = this.MenuTop;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FrmMain";
            this.Text = "";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Controls.SetChildIndex(this.MenuTop, 0);
            this.Controls.SetChildIndex(this.pMain, 0);
            this.pMain.ResumeLayout(false);
            this.pCenter.ResumeLayout(false);
            this.pBottom.ResumeLayout(false);
            this.Pnl3.ResumeLayout(false);
            this.Pnl3.PerformLayout();
            this.Pnl2.ResumeLayout(false);
            this.Pnl2.PerformLayout();
            this.Pnl1.ResumeLayout(false);
            this.Pnl1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pMain;
        private System.Windows.Forms.Panel pBottom;
        private System.Windows.Forms.Label lbOrg;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbUser;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pTop;
        private System.Windows.Forms.Panel pCenter;
        private System.Windows.Forms.TabControl TabMain;
        private System.Windows.Forms.Panel Pnl3;
        private System.Windows.Forms.Panel Pnl2;
        private System.Windows.Forms.Panel Pnl1;
        private System.Windows.Forms.MenuStrip MenuTop;
    }
}
