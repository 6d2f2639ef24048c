namespace WABRecovery
{
    partial class MainForm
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
            this.outlookBar1 = new OutlookStyleControls.OutlookBar();
            this.btnOpen = new OutlookStyleControls.OutlookBarButton();
            this.btnSaveWAB = new OutlookStyleControls.OutlookBarButton();
            this.btnSaveCSV = new OutlookStyleControls.OutlookBarButton();
            this.btnSaveVCard = new OutlookStyleControls.OutlookBarButton();
            this.btnSavePST = new OutlookStyleControls.OutlookBarButton();
            this.dgvContacts = new System.Windows.Forms.DataGridView();
            this.flpFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvContacts)).BeginInit();
            this.flpFilter.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // outlookBar1
            // 
            this.outlookBar1.Buttons.Add(this.btnOpen);
            this.outlookBar1.Buttons.Add(this.btnSaveWAB);
            this.outlookBar1.Buttons.Add(this.btnSaveCSV);
            this.outlookBar1.Buttons.Add(this.btnSaveVCard);
            this.outlookBar1.Buttons.Add(this.btnSavePST);
            this.outlookBar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.outlookBar1.Location = new System.Drawing.Point(0, 0);
            this.outlookBar1.Name = "outlookBar1";
            this.outlookBar1.Size = new System.Drawing.Size(150, 478);
            this.outlookBar1.TabIndex = 0;
            this.outlookBar1.ButtonClicked += new OutlookStyleControls.OutlookBar.OnButtonClicked(this.outlookBar1_ButtonClicked);
            // 
            // btnOpen
            // 
            this.btnOpen.Text = "Open WAB File";
            // 
            // btnSaveWAB
            // 
            this.btnSaveWAB.Enabled = false;
            this.btnSaveWAB.Tag = PrinoVex.Recovery.WABSpace.WABExporter.SaveAs.WAB;
            this.btnSaveWAB.Text = "Save as WAB";
            // 
            // btnSaveCSV
            // 
            this.btnSaveCSV.Enabled = false;
            this.btnSaveCSV.Tag = PrinoVex.Recovery.WABSpace.WABExporter.SaveAs.CSV;
            this.btnSaveCSV.Text = "Save as CSV";
            // 
            // btnSaveVCard
            // 
            this.btnSaveVCard.Enabled = false;
            this.btnSaveVCard.Tag = PrinoVex.Recovery.WABSpace.WABExporter.SaveAs.VCard;
            this.btnSaveVCard.Text = "Save as vCard";
            // 
            // btnSavePST
            // 
            this.btnSavePST.Enabled = false;
            this.btnSavePST.Tag = PrinoVex.Recovery.WABSpace.WABExporter.SaveAs.PST;
            this.btnSavePST.Text = "Save as PST";
            // 
            // dgvContacts
            // 
            this.dgvContacts.AllowUserToAddRows = false;
            this.dgvContacts.AllowUserToDeleteRows = false;
            this.dgvContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvContacts.Location = new System.Drawing.Point(150, 31);
            this.dgvContacts.Name = "dgvContacts";
            this.dgvContacts.ReadOnly = true;
            this.dgvContacts.Size = new System.Drawing.Size(750, 447);
            this.dgvContacts.TabIndex = 2;
            // 
            // flpFilter
            // 
            this.flpFilter.Controls.Add(this.txtSearch);
            this.flpFilter.Controls.Add(this.btnSearch);
            this.flpFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpFilter.Location = new System.Drawing.Point(150, 0);
            this.flpFilter.Name = "flpFilter";
            this.flpFilter.Size = new System.Drawing.Size(750, 31);
            this.flpFilter.TabIndex = 1;
            this.flpFilter.WrapContents = false;
            // 
            // txtSearch
            // 
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(120, 20);
            this.txtSearch.TabIndex = 0;
            // 
            // btnSearch
            // 
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(60, 23);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lblStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 478);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(900, 22);
            this.statusStrip1.TabIndex = 3;
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(150, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = "Open a WAB file to recover its contacts";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 500);
            this.Controls.Add(this.dgvContacts);
            this.Controls.Add(this.flpFilter);
            this.Controls.Add(this.outlookBar1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PrinoVex WAB Recovery";
            ((System.ComponentModel.ISupportInitialize)(this.dgvContacts)).EndInit();
            this.flpFilter.ResumeLayout(false);
            this.flpFilter.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private OutlookStyleControls.OutlookBar outlookBar1;
        private OutlookStyleControls.OutlookBarButton btnOpen;
        private OutlookStyleControls.OutlookBarButton btnSaveWAB;
        private OutlookStyleControls.OutlookBarButton btnSaveCSV;
        private OutlookStyleControls.OutlookBarButton btnSaveVCard;
        private OutlookStyleControls.OutlookBarButton btnSavePST;
        private System.Windows.Forms.DataGridView dgvContacts;
        private System.Windows.Forms.FlowLayoutPanel flpFilter;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    }
}
