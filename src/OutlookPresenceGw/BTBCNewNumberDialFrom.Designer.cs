namespace OutlookPresenceGw
{
    partial class BTBCNewNumberDialFrom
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTBCNewNumberDialFrom));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtPhoneNum = new System.Windows.Forms.RichTextBox();
            this.btnVideo = new System.Windows.Forms.Button();
            this.btnCallFromPhone = new System.Windows.Forms.Button();
            this.btnCall = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.btnVideo);
            this.groupBox1.Controls.Add(this.btnCallFromPhone);
            this.groupBox1.Controls.Add(this.btnCall);
            this.groupBox1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.groupBox1.Location = new System.Drawing.Point(9, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(268, 187);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.txtPhoneNum);
            this.panel1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.panel1.Location = new System.Drawing.Point(9, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 37);
            this.panel1.TabIndex = 1;
            // 
            // txtPhoneNum
            // 
            this.txtPhoneNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPhoneNum.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPhoneNum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.txtPhoneNum.Location = new System.Drawing.Point(2, 4);
            this.txtPhoneNum.Margin = new System.Windows.Forms.Padding(2);
            this.txtPhoneNum.MaxLength = 20;
            this.txtPhoneNum.Multiline = false;
            this.txtPhoneNum.Name = "txtPhoneNum";
            this.txtPhoneNum.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtPhoneNum.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.txtPhoneNum.Size = new System.Drawing.Size(242, 31);
            this.txtPhoneNum.TabIndex = 1;
            this.txtPhoneNum.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPhoneNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPhoneNum_KeyPress);
            // 
            // btnVideo
            // 
            this.btnVideo.FlatAppearance.BorderSize = 0;
            this.btnVideo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnVideo.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnVideo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btnVideo.Image = BTBCAddIn.Properties.Resources.VideoCall;
            this.btnVideo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnVideo.Location = new System.Drawing.Point(9, 140);
            this.btnVideo.Name = "btnVideo";
            this.btnVideo.Size = new System.Drawing.Size(250, 35);
            this.btnVideo.TabIndex = 4;
            this.btnVideo.Text = BTBCAddIn.Properties.Resources.videoCallCMItem;
            this.btnVideo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnVideo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnVideo.UseVisualStyleBackColor = true;
            this.btnVideo.Click += new System.EventHandler(this.btnVideo_Click);
            // 
            // btnCallFromPhone
            // 
            this.btnCallFromPhone.FlatAppearance.BorderSize = 0;
            this.btnCallFromPhone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCallFromPhone.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnCallFromPhone.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btnCallFromPhone.Image = BTBCAddIn.Properties.Resources.CallfromPhone;
            this.btnCallFromPhone.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCallFromPhone.Location = new System.Drawing.Point(9, 102);
            this.btnCallFromPhone.Name = "btnCallFromPhone";
            this.btnCallFromPhone.Size = new System.Drawing.Size(250, 35);
            this.btnCallFromPhone.TabIndex = 3;
            this.btnCallFromPhone.Text = BTBCAddIn.Properties.Resources.callPhoneCMItem;
            this.btnCallFromPhone.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCallFromPhone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCallFromPhone.UseVisualStyleBackColor = true;
            this.btnCallFromPhone.Click += new System.EventHandler(this.btnCallFromPhone_Click);
            // 
            // btnCall
            // 
            this.btnCall.FlatAppearance.BorderSize = 0;
            this.btnCall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCall.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnCall.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btnCall.Image = BTBCAddIn.Properties.Resources.Call;
            this.btnCall.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCall.Location = new System.Drawing.Point(9, 63);
            this.btnCall.Name = "btnCall";
            this.btnCall.Size = new System.Drawing.Size(250, 35);
            this.btnCall.TabIndex = 2;
            this.btnCall.Text = BTBCAddIn.Properties.Resources.callCMItem;
            this.btnCall.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCall.UseVisualStyleBackColor = true;
            this.btnCall.Click += new System.EventHandler(this.btnCall_Click);
            // Enter places the call, Escape closes the dialog
            this.txtPhoneNum.KeyDown += (sender, args) =>
            {
                if (args.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    this.btnCall.PerformClick();
                    return;
                }
                if (args.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    this.Close();
                }
            };
            // 
            // BTBCNewNumberDialFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(285, 194);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(200, 200);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.btnCall.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Deactivate += new System.EventHandler(this.Form1_Deactivate);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnVideo;
        private System.Windows.Forms.Button btnCallFromPhone;
        private System.Windows.Forms.Button btnCall;
        public System.Windows.Forms.RichTextBox txtPhoneNum;
        public System.Windows.Forms.Panel panel1;
    }
}
