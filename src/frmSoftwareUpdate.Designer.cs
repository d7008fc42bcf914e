namespace eShiksha
{
    partial class frmSoftwareUpdate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSoftwareUpdate));
            this.pnlEdit = new System.Windows.Forms.Panel();
            this.pnlPassword = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.btnOkPassword = new System.Windows.Forms.Button();
            this.txtSecondPassword = new System.Windows.Forms.TextBox();
            this.btnAdmissionInquiryImport = new System.Windows.Forms.Button();
            this.btnFinancialYear = new System.Windows.Forms.Button();
            this.cmbNewClientSoftware = new System.Windows.Forms.Button();
            this.btnSoftwareUpdate = new System.Windows.Forms.Button();
            this.lblFormName = new System.Windows.Forms.Label();
            this.pnlEdit.SuspendLayout();
            this.pnlPassword.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlEdit
            // 
            this.pnlEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlEdit.BackColor = System.Drawing.Color.White;
            this.pnlEdit.Controls.Add(this.pnlPassword);
            this.pnlEdit.Controls.Add(this.btnAdmissionInquiryImport);
            this.pnlEdit.Controls.Add(this.btnFinancialYear);
            this.pnlEdit.Controls.Add(this.cmbNewClientSoftware);
            this.pnlEdit.Controls.Add(this.btnSoftwareUpdate);
            this.pnlEdit.Location = new System.Drawing.Point(0, 58);
            this.pnlEdit.Name = "pnlEdit";
            this.pnlEdit.Size = new System.Drawing.Size(802, 409);
            this.pnlEdit.TabIndex = 16;
            // 
            // pnlPassword
            // 
            this.pnlPassword.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlPassword.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPassword.Controls.Add(this.label12);
            this.pnlPassword.Controls.Add(this.btnOkPassword);
            this.pnlPassword.Controls.Add(this.txtSecondPassword);
            this.pnlPassword.Location = new System.Drawing.Point(157, 79);
            this.pnlPassword.Name = "pnlPassword";
            this.pnlPassword.Size = new System.Drawing.Size(519, 256);
            this.pnlPassword.TabIndex = 575589;
            this.pnlPassword.Visible = false;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.DodgerBlue;
            this.label12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label12.Dock = System.Windows.Forms.DockStyle.Top;
            this.label12.Font = new System.Drawing.Font("Book Antiqua", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.Color.White;
            this.label12.Location = new System.Drawing.Point(0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(517, 29);
            this.label12.TabIndex = 506;
            this.label12.Text = "Password";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOkPassword
            // 
            this.btnOkPassword.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnOkPassword.Font = new System.Drawing.Font("Bodoni MT", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOkPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnOkPassword.Location = new System.Drawing.Point(201, 144);
            this.btnOkPassword.Name = "btnOkPassword";
            this.btnOkPassword.Size = new System.Drawing.Size(100, 33);
            this.btnOkPassword.TabIndex = 2;
            this.btnOkPassword.Text = "&OK";
            this.btnOkPassword.UseVisualStyleBackColor = true;
            this.btnOkPassword.Click += new System.EventHandler(this.btnOkPassword_Click);
            // 
            // txtSecondPassword
            // 
            this.txtSecondPassword.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtSecondPassword.BackColor = System.Drawing.SystemColors.Window;
            this.txtSecondPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSecondPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSecondPassword.Location = new System.Drawing.Point(148, 100);
            this.txtSecondPassword.Name = "txtSecondPassword";
            this.txtSecondPassword.PasswordChar = '*';
            this.txtSecondPassword.Size = new System.Drawing.Size(204, 26);
            this.txtSecondPassword.TabIndex = 1;
            this.txtSecondPassword.TabStop = false;
            // 
            // btnAdmissionInquiryImport
            // 
            this.btnAdmissionInquiryImport.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnAdmissionInquiryImport.BackColor = System.Drawing.Color.SeaGreen;
            this.btnAdmissionInquiryImport.Font = new System.Drawing.Font("Algerian", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdmissionInquiryImport.ForeColor = System.Drawing.Color.White;
            this.btnAdmissionInquiryImport.Location = new System.Drawing.Point(235, 200);
            this.btnAdmissionInquiryImport.Name = "btnAdmissionInquiryImport";
            this.btnAdmissionInquiryImport.Size = new System.Drawing.Size(153, 65);
            this.btnAdmissionInquiryImport.TabIndex = 575592;
            this.btnAdmissionInquiryImport.Text = "Admission Enquiry Import";
            this.btnAdmissionInquiryImport.UseVisualStyleBackColor = false;
            this.btnAdmissionInquiryImport.Click += new System.EventHandler(this.btnAdmissionInquiryImport_Click);
            // 
            // btnFinancialYear
            // 
            this.btnFinancialYear.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnFinancialYear.BackColor = System.Drawing.Color.SeaGreen;
            this.btnFinancialYear.Font = new System.Drawing.Font("Algerian", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFinancialYear.ForeColor = System.Drawing.Color.White;
            this.btnFinancialYear.Location = new System.Drawing.Point(404, 129);
            this.btnFinancialYear.Name = "btnFinancialYear";
            this.btnFinancialYear.Size = new System.Drawing.Size(153, 65);
            this.btnFinancialYear.TabIndex = 575591;
            this.btnFinancialYear.Text = "Financial Year";
            this.btnFinancialYear.UseVisualStyleBackColor = false;
            this.btnFinancialYear.Click += new System.EventHandler(this.btnFinancialYear_Click);
            // 
            // cmbNewClientSoftware
            // 
            this.cmbNewClientSoftware.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cmbNewClientSoftware.BackColor = System.Drawing.Color.SeaGreen;
            this.cmbNewClientSoftware.Font = new System.Drawing.Font("Algerian", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbNewClientSoftware.ForeColor = System.Drawing.Color.White;
            this.cmbNewClientSoftware.Location = new System.Drawing.Point(404, 200);
            this.cmbNewClientSoftware.Name = "cmbNewClientSoftware";
            this.cmbNewClientSoftware.Size = new System.Drawing.Size(153, 65);
            this.cmbNewClientSoftware.TabIndex = 575590;
            this.cmbNewClientSoftware.Text = "&New Client Software";
            this.cmbNewClientSoftware.UseVisualStyleBackColor = false;
            this.cmbNewClientSoftware.Click += new System.EventHandler(this.cmbNewClientSoftware_Click);
            // 
            // btnSoftwareUpdate
            // 
            this.btnSoftwareUpdate.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnSoftwareUpdate.BackColor = System.Drawing.Color.SeaGreen;
            this.btnSoftwareUpdate.Font = new System.Drawing.Font("Algerian", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSoftwareUpdate.ForeColor = System.Drawing.Color.White;
            this.btnSoftwareUpdate.Location = new System.Drawing.Point(234, 129);
            this.btnSoftwareUpdate.Name = "btnSoftwareUpdate";
            this.btnSoftwareUpdate.Size = new System.Drawing.Size(153, 65);
            this.btnSoftwareUpdate.TabIndex = 575588;
            this.btnSoftwareUpdate.Text = "Academic Year";
            this.btnSoftwareUpdate.UseVisualStyleBackColor = false;
            this.btnSoftwareUpdate.Click += new System.EventHandler(this.btnSoftwareUpdate_Click);
            // 
            // lblFormName
            // 
            this.lblFormName.BackColor = System.Drawing.SystemColors.Highlight;
            this.lblFormName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFormName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFormName.Font = new System.Drawing.Font("Georgia", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormName.ForeColor = System.Drawing.Color.White;
            this.lblFormName.Location = new System.Drawing.Point(0, 0);
            this.lblFormName.Name = "lblFormName";
            this.lblFormName.Size = new System.Drawing.Size(802, 33);
            this.lblFormName.TabIndex = 15;
            this.lblFormName.Text = "Software Update";
            this.lblFormName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmSoftwareUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(160)))));
            this.ClientSize = new System.Drawing.Size(802, 495);
            this.Controls.Add(this.pnlEdit);
            this.Controls.Add(this.lblFormName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSoftwareUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Year";
            this.Load += new System.EventHandler(this.frmSoftwareUpdate_Load);
            this.pnlEdit.ResumeLayout(false);
            this.pnlPassword.ResumeLayout(false);
            this.pnlPassword.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlEdit;
        private System.Windows.Forms.Panel pnlPassword;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnOkPassword;
        private System.Windows.Forms.TextBox txtSecondPassword;
        private System.Windows.Forms.Label lblFormName;
        public static System.Windows.Forms.FormWindowState Maximized { get; internal set; }
        public System.Windows.Forms.Button btnFinancialYear;
        public System.Windows.Forms.Button cmbNewClientSoftware;
        public System.Windows.Forms.Button btnSoftwareUpdate;
        public System.Windows.Forms.Button btnAdmissionInquiryImport;
        public static bool flag = false;
        
    }


}
