/*
 * A modal dialog for editing the two VAT rates stored in the first row of the owner form's table.
 * Load copies both stored values into the text boxes. OK parses both fields and, if both are
 * positive integers, writes them back to that row and closes the dialog with an OK result. A bad
 * field turns red and the dialog stays open; Cancel closes it without touching the row. The caller
 * then reads the row again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VATCalculatorEX
{
    public class FrmSettings : Form
    {
        #region Variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox gbVATSettings;
        private System.Windows.Forms.TextBox txtVAT2;
        private System.Windows.Forms.Label lblProzent2;
        private System.Windows.Forms.Label lblProzent1;
        private System.Windows.Forms.TextBox txtVAT1;
        private System.Windows.Forms.Label lblLevel2;
        private System.Windows.Forms.Label lblLevel1;
        /// <summary>
        /// The owner form, set by the constructor; its public tbl is read in Load and written in
        /// OK.
        /// </summary>
        FrmVATCalc f;

        #endregion

        #region Constructor

        public FrmSettings(FrmVATCalc f)
        {
            InitializeComponent();
            this.f = f;
        }

        #endregion

        #region Methods
        
        #region Init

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VATCalculatorEX.FrmSettings));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbVATSettings = new System.Windows.Forms.GroupBox();
            this.txtVAT2 = new System.Windows.Forms.TextBox();
            this.lblProzent2 = new System.Windows.Forms.Label();
            this.lblProzent1 = new System.Windows.Forms.Label();
            this.txtVAT1 = new System.Windows.Forms.TextBox();
            this.lblLevel2 = new System.Windows.Forms.Label();
            this.lblLevel1 = new System.Windows.Forms.Label();
            this.gbVATSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(93, 111);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(12, 111);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gbVATSettings
            // 
            this.gbVATSettings.Controls.Add(this.txtVAT2);
            this.gbVATSettings.Controls.Add(this.lblProzent2);
            this.gbVATSettings.Controls.Add(this.lblProzent1);
            this.gbVATSettings.Controls.Add(this.txtVAT1);
            this.gbVATSettings.Controls.Add(this.lblLevel2);
            this.gbVATSettings.Controls.Add(this.lblLevel1);
            this.gbVATSettings.Location = new System.Drawing.Point(12, 12);
            this.gbVATSettings.Name = "gbVATSettings";
            this.gbVATSettings.Size = new System.Drawing.Size(210, 90);
            this.gbVATSettings.TabIndex = 4;
            this.gbVATSettings.TabStop = false;
            this.gbVATSettings.Text = "VAT Rates";
            // 
            // txtVAT2
            // 
            this.txtVAT2.Location = new System.Drawing.Point(123, 51);
            this.txtVAT2.MaxLength = 2;
            this.txtVAT2.Name = "txtVAT2";
            this.txtVAT2.Size = new System.Drawing.Size(43, 20);
            this.txtVAT2.TabIndex = 1;
            // 
            // lblProzent2
            // 
            this.lblProzent2.AutoSize = true;
            this.lblProzent2.Location = new System.Drawing.Point(172, 54);
            this.lblProzent2.Name = "lblProzent2";
            this.lblProzent2.Size = new System.Drawing.Size(15, 13);
            this.lblProzent2.TabIndex = 4;
            this.lblProzent2.Text = "%";
            // 
            // lblProzent1
            // 
            this.lblProzent1.AutoSize = true;
            this.lblProzent1.Location = new System.Drawing.Point(172, 28);
            this.lblProzent1.Name = "lblProzent1";
            this.lblProzent1.Size = new System.Drawing.Size(15, 13);
            this.lblProzent1.TabIndex = 3;
            this.lblProzent1.Text = "%";
            // 
            // txtVAT1
            // 
            this.txtVAT1.Location = new System.Drawing.Point(123, 25);
            this.txtVAT1.MaxLength = 2;
            this.txtVAT1.Name = "txtVAT1";
            this.txtVAT1.Size = new System.Drawing.Size(43, 20);
            this.txtVAT1.TabIndex = 0;
            // 
            // lblLevel2
            // 
            this.lblLevel2.AutoSize = true;
            this.lblLevel2.Location = new System.Drawing.Point(6, 54);
            this.lblLevel2.Name = "lblLevel2";
            this.lblLevel2.Size = new System.Drawing.Size(75, 13);
            this.lblLevel2.TabIndex = 1;
            this.lblLevel2.Text = "Reduced rate:";
            // 
            // lblLevel1
            // 
            this.lblLevel1.AutoSize = true;
            this.lblLevel1.Location = new System.Drawing.Point(6, 28);
            this.lblLevel1.Name = "lblLevel1";
            this.lblLevel1.Size = new System.Drawing.Size(74, 13);
            this.lblLevel1.TabIndex = 0;
            this.lblLevel1.Text = "Standard rate:";
            // 
            // FrmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(234, 146);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbVATSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.FrmSettings_Load);
            this.gbVATSettings.ResumeLayout(false);
            this.gbVATSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private void FrmSettings_Load(object sender, EventArgs e)
        {
            // Row 0 must exist; the owner's Load adds a default row when none was read, before
            // this dialog can be opened.
            txtVAT1.Text = f.tbl.Rows[0]["VATRate1"].ToString();
            txtVAT2.Text = f.tbl.Rows[0]["VATRate2"].ToString();
        }
        
        private void btnOK_Click(object sender, EventArgs e)
        {
            int vat1;
            int vat2;
            // Clear the marks of an earlier OK; each field is checked again below.
            txtVAT1.BackColor = SystemColors.Window;
            txtVAT2.BackColor = SystemColors.Window;
            // Convert.ToInt32 throws on empty or non-numeric text such as "" or "a". The field is
            // marked red and the method returns before DialogResult is set, so the dialog stays
            // open.
            try
            {
                vat1 = Convert.ToInt32(txtVAT1.Text);
            }
            catch(Exception)
            {
                txtVAT1.BackColor = Color.Red;
                return;
            }
            try
            {
                vat2 = Convert.ToInt32(txtVAT2.Text);
            }
            catch (Exception)
            {
                txtVAT2.BackColor = Color.Red;
                return;
            }

            // MaxLength 2 still allows "0" or "-5", which parse but are refused here, so a saved
            // rate is always 1 to 99.
            if (vat1 <= 0)
            {
                txtVAT1.BackColor = Color.Red;
                return;
            }

            if (vat2 <= 0)
            {
                txtVAT2.BackColor = Color.Red;
                return;
            }

            f.tbl.Rows[0]["VATRate1"] = vat1;
            f.tbl.Rows[0]["VATRate2"] = vat2;
            // Commits the edit in memory only; the owner writes the file when it closes.
            f.tbl.AcceptChanges();
            // Setting DialogResult closes the modal dialog and returns OK from the caller's
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion
    }
}
