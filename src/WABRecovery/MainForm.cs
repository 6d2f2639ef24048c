using System;
using System.Windows.Forms;
using OutlookStyleControls;
using PrinoVex.Gadgets;
using PrinoVex.Recovery.WABSpace;

namespace WABRecovery
{
    public partial class MainForm : Form
    {
        private const string ALERT_TITLE = "PrinoVex WAB Recovery";

        /// <summary>
        /// The filters of the letter buttons: All, then letter groups covering a to z.
        /// </summary>
        private static readonly string[] FILTER_LETTERS = { "#ALL#", "ab", "cd", "ef", "gh", "ij", "kl", "mn", "op", "qr", "st", "uv", "wx", "yz" };

        /// <summary>
        /// The scanner of the file last recovered; null until a file has been recovered.
        /// </summary>
        private WABScanner m_objScanner;

        /// <summary>
        /// Lays out the form and puts the letter buttons in front of the search box.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            for (int i = 0; i < FILTER_LETTERS.Length; i++)
            {
                Button btnFilter = new Button();
                btnFilter.Text = (i == 0) ? "All" : FILTER_LETTERS[i];
                btnFilter.Tag = FILTER_LETTERS[i];
                btnFilter.Size = new System.Drawing.Size(32, 23);
                btnFilter.Click += new EventHandler(this.btnFilter_Click);
                flpFilter.Controls.Add(btnFilter);
                flpFilter.Controls.SetChildIndex(btnFilter, i);
            }
        }

        /// <summary>
        /// Opens a file, or saves the recovered contacts in the format of the button clicked.
        /// </summary>
        private void outlookBar1_ButtonClicked(OutlookBarButton p_objButton)
        {
            if (p_objButton == btnOpen)
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.Filter = "Windows Address Book (*.wab)|*.wab";
                if (dlgOpen.ShowDialog(this) == DialogResult.OK)
                {
                    RecoverContacts(dlgOpen.FileName);
                }
            }
            else if (p_objButton == btnSaveVCard)
            {
                FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
                if (dlgFolder.ShowDialog(this) == DialogResult.OK)
                {
                    SaveContacts(WABExporter.SaveAs.VCard, dlgFolder.SelectedPath);
                }
            }
            else
            {
                WABExporter.SaveAs enSaveAs = (WABExporter.SaveAs)p_objButton.Tag;
                string strExtension = enSaveAs.ToString().ToLower();
                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.Filter = enSaveAs + " file (*." + strExtension + ")|*." + strExtension;
                if (dlgSave.ShowDialog(this) == DialogResult.OK)
                {
                    SaveContacts(enSaveAs, dlgSave.FileName);
                }
            }
        }

        /// <summary>
        /// Scans the file for contacts and shows them all in the grid.
        /// </summary>
        /// <param name="p_strPath">.wab file to recover</param>
        /// <returns>true if the file was scanned, false after an alert</returns>
        internal bool RecoverContacts(string p_strPath)
        {
            WABScanner objScanner = new WABScanner();
            objScanner.ContactFound += new WABScanner.OnContactFound(this.Scanner_ContactFound);
            try
            {
                objScanner.OpenWabFile(p_strPath);
            }
            catch (Exception Ex)
            {
                Util.ShowAlert(ALERT_TITLE, "Unable to open " + p_strPath + " : " + Ex.Message);
                return false;
            }
            if (!objScanner.ScanWABFile())
            {
                Util.ShowAlert(ALERT_TITLE, "No contacts could be recovered from " + p_strPath);
                return false;
            }

            m_objScanner = objScanner;
            ShowContacts("#ALL#", "");
            ShowProgress(100, objScanner.m_dtabContacts.Rows.Count + " contacts recovered from " + p_strPath);
            btnSaveWAB.Enabled = btnSaveCSV.Enabled = btnSaveVCard.Enabled = btnSavePST.Enabled = true;
            outlookBar1.Invalidate();
            return true;
        }

        /// <summary>
        /// Shows in the grid the recovered contacts that pass the letter filter or the search term.
        /// </summary>
        internal void ShowContacts(string p_strLetters, string p_strSearch)
        {
            if (m_objScanner != null)
            {
                dgvContacts.DataSource = m_objScanner.FilterContacts(p_strLetters, p_strSearch);
            }
        }

        /// <summary>
        /// Saves the recovered contacts in the format given: to a file, or for vCard to a folder.
        /// </summary>
        /// <returns>true if the export succeeded, false after an alert</returns>
        internal bool SaveContacts(WABExporter.SaveAs p_enSaveAs, string p_strPath)
        {
            WABExporter objExporter = new WABExporter();
            objExporter.ExportContact += new WABExporter.OnExportContact(this.Exporter_ExportContact);
            if (!objExporter.ExportWAB(m_objScanner.m_dtabContacts, (int)p_enSaveAs, p_strPath))
            {
                lblStatus.Text = "Failed to save as " + p_enSaveAs;
                Util.ShowAlert(ALERT_TITLE, "Failed to save the contacts as " + p_enSaveAs + " to " + p_strPath);
                return false;
            }
            lblStatus.Text = "Contacts saved as " + p_enSaveAs + " to " + p_strPath;
            return true;
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            ShowContacts((string)((Button)sender).Tag, "");
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            ShowContacts("", txtSearch.Text);
        }

        private void Scanner_ContactFound(int Percentage, int ContactCount, string Message)
        {
            ShowProgress(Percentage, Message + " : " + ContactCount + " contacts");
        }

        private void Exporter_ExportContact(int Percentage, int ContactCount)
        {
            ShowProgress(Percentage, "Saving : " + ContactCount + " contacts");
        }

        /// <summary>
        /// Moves the progress bar, sets the status line and repaints both at once.
        /// </summary>
        private void ShowProgress(int p_iPercentage, string p_strStatus)
        {
            progressBar.Value = p_iPercentage;
            lblStatus.Text = p_strStatus;
            statusStrip1.Refresh();
        }
    }
}
