/*
 * Drives the real forms in-process, finding controls by their names in each form's Controls
 * collection. The first test shows the splash and main window and checks the Outlook-style bar's
 * buttons before any file is loaded. The second generates a .wab, recovers it through
 * MainForm.RecoverContacts, narrows the grid with a letter filter button, and saves the result as
 * CSV through SaveContacts.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OutlookStyleControls;
using PrinoVex.Recovery.WABSpace;
using Xunit;

namespace WABRecovery.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartShowsTheSplashThenTheMainWindow()
        {
            using (Splash objSplash = new Splash())
            {
                objSplash.Show();
                // The splash's first control is a PictureBox, and it must have its image loaded
                // once shown.
                Assert.NotNull(((PictureBox)objSplash.Controls[0]).Image);
            }
            using (MainForm objForm = new MainForm())
            {
                objForm.Show();
                OutlookBar objBar = (OutlookBar)objForm.Controls["outlookBar1"];
                Assert.Equal(new[] { "Open WAB File", "Save as WAB", "Save as CSV", "Save as vCard", "Save as PST" }, objBar.Buttons.Select(objButton => objButton.Text));
                // Before a file is recovered, only "Open WAB File" may be used.
                Assert.Equal(new[] { true, false, false, false, false }, objBar.Buttons.Select(objButton => objButton.Enabled));
            }
        }

        [Fact]
        public void RecoveredContactsAreShownFilteredAndSaved()
        {
            string strWab = TestData.WabFile("Ann Archer", "Bob Baker", "Cy Cole", "Di Dent");
            using (MainForm objForm = new MainForm())
            {
                objForm.Show();
                DataGridView dgvContacts = (DataGridView)objForm.Controls["dgvContacts"];

                Assert.True(objForm.RecoverContacts(strWab));
                Assert.Equal(4, dgvContacts.Rows.Count);
                Assert.Equal("Ann Archer", dgvContacts.Rows[0].Cells["Name"].Value);
                // A successful recovery enables every button on the bar, including the save
                // buttons.
                Assert.All(((OutlookBar)objForm.Controls["outlookBar1"]).Buttons, objButton => Assert.True(objButton.Enabled));

                // The "cd" button keeps the names whose first letter is C or D.
                objForm.Controls["flpFilter"].Controls.OfType<Button>().Single(btnFilter => btnFilter.Text == "cd").PerformClick();
                Assert.Equal(new[] { "Cy Cole", "Di Dent" }, dgvContacts.Rows.Cast<DataGridViewRow>().Select(dr => dr.Cells["Name"].Value));

                string strCsv = Path.Combine(TestData.NewFolder(), "contacts.csv");
                Assert.True(objForm.SaveContacts(WABExporter.SaveAs.CSV, strCsv));
                // The file has five lines while the grid shows two rows, so the save does not
                // follow the grid's filter.
                Assert.Equal(5, File.ReadAllLines(strCsv).Length);
            }
        }
    }
}
