/*
 * The main calculator window. On Load it builds a one-table DataSet with three integer columns and
 * fills it from an XML file in the working directory if that file exists; otherwise it adds a
 * default row (rates 19 and 7, selection 1). The rates are cached in fields and shown on the two
 * radio buttons. Calculate fills in the other two amounts from whichever of net, VAT or gross is
 * positive first, checked in that order. The settings dialog edits the same row, and closing the
 * form saves the selection and writes the whole DataSet back to the file.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace VATCalculatorEX
{
    public class FrmVATCalc : Form
    {
        #region Variables

        /// <summary>
        /// Public so the settings dialog can read and write row 0 of tbl, the only row used for
        /// stored state.
        /// </summary>
        public DataSet ds;
        public DataTable tbl;

        /// <summary>
        /// Copies of row 0, refreshed on Load and after the settings dialog returns OK. Auswahl is
        /// read only at Load.
        /// </summary>
        public int Mehrwertsteuersatz1;
        public int Mehrwertsteuersatz2;
        public int Auswahl;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelBG;
        private System.Windows.Forms.Label lblGleich;
        private System.Windows.Forms.Label lblPlus;
        private System.Windows.Forms.TextBox txtBrutto;
        private System.Windows.Forms.TextBox txtMwst;
        private System.Windows.Forms.TextBox txtNetto;
        private System.Windows.Forms.Label lblSatz;
        private System.Windows.Forms.RadioButton rb2;
        private System.Windows.Forms.RadioButton rb1;
        private System.Windows.Forms.Label lblBrutto;
        private System.Windows.Forms.Label lblMwst;
        private System.Windows.Forms.Label lblNetto;
        private System.Windows.Forms.Button btnEinstellungen;
        private System.Windows.Forms.Button btnBerechnen;
        private System.Windows.Forms.Label lblLink;

        #endregion

        #region Constructor

        public FrmVATCalc()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Init

        private void FrmVATCalc_Load(object sender, EventArgs e)
        {
            ds = new DataSet("VATCalculatorEX");
            tbl = new DataTable("VATCalculatorEX");
            ds.Tables.Add(tbl);

            tbl.Columns.Add("VATRate1", Type.GetType("System.Int32"));
            tbl.Columns.Add("VATRate2", Type.GetType("System.Int32"));
            tbl.Columns.Add("Selection", Type.GetType("System.Int32"));

            // A relative path, so the file is resolved against the current working directory;
            // FormClosing writes it to the same place.
            if (File.Exists("VATCalculatorEX.xml"))
                ds.ReadXml("VATCalculatorEX.xml");

            // Runs when there is no file or the file held no rows, so row 0 exists for all later
            // code.
            if (tbl.Rows.Count == 0)
            {
                DataRow r = tbl.NewRow();
                r["VATRate1"] = 19;
                r["VATRate2"] = 7;
                r["Selection"] = 1;
                tbl.Rows.Add(r);
                tbl.AcceptChanges();
            }

            Mehrwertsteuersatz1 = Convert.ToInt32(tbl.Rows[0]["VATRate1"].ToString());
            Mehrwertsteuersatz2 = Convert.ToInt32(tbl.Rows[0]["VATRate2"].ToString());
            Auswahl = Convert.ToInt32(tbl.Rows[0]["Selection"].ToString());

            rb1.Text = Mehrwertsteuersatz1 + "%";
            rb2.Text = Mehrwertsteuersatz2 + "%";

            // Any value other than 1 selects rb2.
            if (Auswahl == 1)
                rb1.Checked = true;
            else
                rb2.Checked = true;
        }

        private void FrmVATCalc_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stores 1 or 2. WriteXml then saves this value together with any rates committed by
            // the settings dialog.
            if (rb1.Checked)
                tbl.Rows[0]["Selection"] = 1;
            else
                tbl.Rows[0]["Selection"] = 2;
            tbl.AcceptChanges();
            ds.WriteXml("VATCalculatorEX.xml");
        }

        #endregion

        /// <summary>
        /// Fields that are empty or won't parse count as 0. Example at rate 19: net 100 gives gross
        /// 100*119/100 = 119 and VAT 19. VAT 19 alone gives gross 119*19/19 = 119 and net 100.
        /// Gross 119 alone gives net 11900/119 = 100. If no field is positive, all three show 0.00.
        /// </summary>
        private void btnBerechnen_Click(object sender, EventArgs e)
        {
            int vatrate;
            double netto;
            double mwst;
            double brutto;

            if (rb1.Checked)
                vatrate = Mehrwertsteuersatz1;
            else
                vatrate = Mehrwertsteuersatz2;
            
            try
            {
                netto = Convert.ToDouble(txtNetto.Text);
            }
            catch(Exception)
            {
                netto = 0;
            }

            try
            {
                mwst = Convert.ToDouble(txtMwst.Text);
            }
            catch(Exception)
            {
                mwst = 0;
            }

            try
            {
                brutto = Convert.ToDouble(txtBrutto.Text);
            }
            catch(Exception)
            {
                brutto = 0;
            }

            // The first positive field wins, and values typed into the later fields are
            // overwritten.
            if(netto > 0)
            {
                brutto = (netto * (100 + vatrate)) / 100;
                mwst = brutto - netto;
            }
            else if(mwst > 0)
            {
                brutto = ((100 + vatrate) * mwst) / vatrate;
                netto = brutto - mwst;
            }
            else if(brutto > 0)
            {
                netto = (brutto * 100) / (100 + vatrate);
                mwst = brutto - netto;
            }

            // Results stay in the boxes; clicking any box clears all three, so the next Calculate
            // starts from one entry.
            txtNetto.Text = netto.ToString("0.00");
            txtMwst.Text = mwst.ToString("0.00");
            txtBrutto.Text = brutto.ToString("0.00");
        }

        /// <summary>
        /// On OK the cached rates and button labels are read again. The amounts are cleared because
        /// they were worked out with the old rate. On Cancel nothing is read again.
        /// </summary>
        private void btnEinstellungen_Click(object sender, EventArgs e)
        {
            FrmSettings f = new FrmSettings(this);
            if (f.ShowDialog() == DialogResult.OK)
            {
                Mehrwertsteuersatz1 = Convert.ToInt32(tbl.Rows[0]["VATRate1"].ToString());
                Mehrwertsteuersatz2 = Convert.ToInt32(tbl.Rows[0]["VATRate2"].ToString());

                rb1.Text = Mehrwertsteuersatz1 + "%";
                rb2.Text = Mehrwertsteuersatz2 + "%";

                txtNetto.Text = "";
                txtMwst.Text = "";
                txtBrutto.Text = "";
            }
        }

        /// <summary>
        /// Clears all three boxes so that only the box being typed in is positive at the next
        /// Calculate.
        /// </summary>
        private void txtNetto_MouseClick(object sender, MouseEventArgs e)
        {
            txtNetto.Text = "";
            txtMwst.Text = "";
            txtBrutto.Text = "";
        }

        private void txtMwst_MouseClick(object sender, MouseEventArgs e)
        {
            txtNetto.Text = "";
            txtMwst.Text = "";
            txtBrutto.Text = "";
        }

        private void txtBrutto_MouseClick(object sender, MouseEventArgs e)
        {
            txtNetto.Text = "";
            txtMwst.Text = "";
            txtBrutto.Text = "";
        }

        private void lblLink_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.sample-vendor.example");
            }
            catch(Exception)
            {

            }
        }

        #endregion

        #region Auto Generated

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVATCalc));
            this.panelBG = new System.Windows.Forms.Panel();
            this.lblLink = new System.Windows.Forms.Label();
            this.lblGleich = new System.Windows.Forms.Label();
            this.lblPlus = new System.Windows.Forms.Label();
            this.txtBrutto = new System.Windows.Forms.TextBox();
            this.txtMwst = new System.Windows.Forms.TextBox();
            this.txtNetto = new System.Windows.Forms.TextBox();
            this.lblSatz = new System.Windows.Forms.Label();
            this.rb2 = new System.Windows.Forms.RadioButton();
            this.rb1 = new System.Windows.Forms.RadioButton();
            this.lblBrutto = new System.Windows.Forms.Label();
            this.lblMwst = new System.Windows.Forms.Label();
            this.lblNetto = new System.Windows.Forms.Label();
            this.btnEinstellungen = new System.Windows.Forms.Button();
            this.btnBerechnen = new System.Windows.Forms.Button();
            this.panelBG.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBG
            // 
            this.panelBG.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBG.BackgroundImage")));
            this.panelBG.Controls.Add(this.lblLink);
            this.panelBG.Controls.Add(this.lblGleich);
            this.panelBG.Controls.Add(this.lblPlus);
            this.panelBG.Controls.Add(this.txtBrutto);
            this.panelBG.Controls.Add(this.txtMwst);
            this.panelBG.Controls.Add(this.txtNetto);
            this.panelBG.Controls.Add(this.lblSatz);
            this.panelBG.Controls.Add(this.rb2);
            this.panelBG.Controls.Add(this.rb1);
            this.panelBG.Controls.Add(this.lblBrutto);
            this.panelBG.Controls.Add(this.lblMwst);
            this.panelBG.Controls.Add(this.lblNetto);
            this.panelBG.Controls.Add(this.btnEinstellungen);
            this.panelBG.Controls.Add(this.btnBerechnen);
            this.panelBG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBG.Location = new System.Drawing.Point(0, 0);
            this.panelBG.Name = "panelBG";
            this.panelBG.Size = new System.Drawing.Size(360, 240);
            this.panelBG.TabIndex = 0;
            // 
            // lblLink
            // 
            this.lblLink.AutoSize = true;
            this.lblLink.BackColor = System.Drawing.Color.Transparent;
            this.lblLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLink.ForeColor = System.Drawing.Color.Gray;
            this.lblLink.Location = new System.Drawing.Point(171, 218);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(177, 13);
            this.lblLink.TabIndex = 25;
            this.lblLink.Text = "Copyright © 2010 Sample Vendor";
            this.lblLink.Click += new System.EventHandler(this.lblLink_Click);
            // 
            // lblGleich
            // 
            this.lblGleich.AutoSize = true;
            this.lblGleich.BackColor = System.Drawing.Color.Transparent;
            this.lblGleich.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblGleich.Location = new System.Drawing.Point(216, 72);
            this.lblGleich.Name = "lblGleich";
            this.lblGleich.Size = new System.Drawing.Size(13, 13);
            this.lblGleich.TabIndex = 24;
            this.lblGleich.Text = "=";
            // 
            // lblPlus
            // 
            this.lblPlus.AutoSize = true;
            this.lblPlus.BackColor = System.Drawing.Color.Transparent;
            this.lblPlus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblPlus.Location = new System.Drawing.Point(131, 72);
            this.lblPlus.Name = "lblPlus";
            this.lblPlus.Size = new System.Drawing.Size(13, 13);
            this.lblPlus.TabIndex = 23;
            this.lblPlus.Text = "+";
            // 
            // txtBrutto
            // 
            this.txtBrutto.Location = new System.Drawing.Point(233, 69);
            this.txtBrutto.MaxLength = 10;
            this.txtBrutto.Name = "txtBrutto";
            this.txtBrutto.Size = new System.Drawing.Size(64, 20);
            this.txtBrutto.TabIndex = 14;
            this.txtBrutto.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtBrutto_MouseClick);
            // 
            // txtMwst
            // 
            this.txtMwst.Location = new System.Drawing.Point(148, 69);
            this.txtMwst.MaxLength = 10;
            this.txtMwst.Name = "txtMwst";
            this.txtMwst.Size = new System.Drawing.Size(64, 20);
            this.txtMwst.TabIndex = 13;
            this.txtMwst.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtMwst_MouseClick);
            // 
            // txtNetto
            // 
            this.txtNetto.Location = new System.Drawing.Point(63, 69);
            this.txtNetto.MaxLength = 10;
            this.txtNetto.Name = "txtNetto";
            this.txtNetto.Size = new System.Drawing.Size(64, 20);
            this.txtNetto.TabIndex = 12;
            this.txtNetto.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtNetto_MouseClick);
            // 
            // lblSatz
            // 
            this.lblSatz.AutoSize = true;
            this.lblSatz.BackColor = System.Drawing.Color.Transparent;
            this.lblSatz.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblSatz.Location = new System.Drawing.Point(60, 118);
            this.lblSatz.Name = "lblSatz";
            this.lblSatz.Size = new System.Drawing.Size(57, 13);
            this.lblSatz.TabIndex = 22;
            this.lblSatz.Text = "VAT Rate:";
            // 
            // rb2
            // 
            this.rb2.AutoSize = true;
            this.rb2.BackColor = System.Drawing.Color.Transparent;
            this.rb2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.rb2.Location = new System.Drawing.Point(201, 116);
            this.rb2.Name = "rb2";
            this.rb2.Size = new System.Drawing.Size(47, 17);
            this.rb2.TabIndex = 18;
            this.rb2.TabStop = true;
            this.rb2.Text = "XX%";
            this.rb2.UseVisualStyleBackColor = false;
            // 
            // rb1
            // 
            this.rb1.AutoSize = true;
            this.rb1.BackColor = System.Drawing.Color.Transparent;
            this.rb1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.rb1.Location = new System.Drawing.Point(148, 116);
            this.rb1.Name = "rb1";
            this.rb1.Size = new System.Drawing.Size(47, 17);
            this.rb1.TabIndex = 17;
            this.rb1.TabStop = true;
            this.rb1.Text = "XX%";
            this.rb1.UseVisualStyleBackColor = false;
            // 
            // lblBrutto
            // 
            this.lblBrutto.AutoSize = true;
            this.lblBrutto.BackColor = System.Drawing.Color.Transparent;
            this.lblBrutto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblBrutto.Location = new System.Drawing.Point(230, 92);
            this.lblBrutto.Name = "lblBrutto";
            this.lblBrutto.Size = new System.Drawing.Size(34, 13);
            this.lblBrutto.TabIndex = 19;
            this.lblBrutto.Text = "Gross";
            // 
            // lblMwst
            // 
            this.lblMwst.AutoSize = true;
            this.lblMwst.BackColor = System.Drawing.Color.Transparent;
            this.lblMwst.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblMwst.Location = new System.Drawing.Point(145, 92);
            this.lblMwst.Name = "lblMwst";
            this.lblMwst.Size = new System.Drawing.Size(28, 13);
            this.lblMwst.TabIndex = 16;
            this.lblMwst.Text = "VAT";
            // 
            // lblNetto
            // 
            this.lblNetto.AutoSize = true;
            this.lblNetto.BackColor = System.Drawing.Color.Transparent;
            this.lblNetto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblNetto.Location = new System.Drawing.Point(60, 92);
            this.lblNetto.Name = "lblNetto";
            this.lblNetto.Size = new System.Drawing.Size(24, 13);
            this.lblNetto.TabIndex = 15;
            this.lblNetto.Text = "Net";
            // 
            // btnEinstellungen
            // 
            this.btnEinstellungen.Location = new System.Drawing.Point(144, 143);
            this.btnEinstellungen.Name = "btnEinstellungen";
            this.btnEinstellungen.Size = new System.Drawing.Size(85, 23);
            this.btnEinstellungen.TabIndex = 21;
            this.btnEinstellungen.Text = "VAT Rates";
            this.btnEinstellungen.UseVisualStyleBackColor = true;
            this.btnEinstellungen.Click += new System.EventHandler(this.btnEinstellungen_Click);
            // 
            // btnBerechnen
            // 
            this.btnBerechnen.Location = new System.Drawing.Point(63, 143);
            this.btnBerechnen.Name = "btnBerechnen";
            this.btnBerechnen.Size = new System.Drawing.Size(75, 23);
            this.btnBerechnen.TabIndex = 20;
            this.btnBerechnen.Text = "Calculate";
            this.btnBerechnen.UseVisualStyleBackColor = true;
            this.btnBerechnen.Click += new System.EventHandler(this.btnBerechnen_Click);
            // 
            // FrmVATCalc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(360, 240);
            this.Controls.Add(this.panelBG);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmVATCalc";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "VAT Calculator EX";
            this.Load += new System.EventHandler(this.FrmVATCalc_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmVATCalc_FormClosing);
            this.panelBG.ResumeLayout(false);
            this.panelBG.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
