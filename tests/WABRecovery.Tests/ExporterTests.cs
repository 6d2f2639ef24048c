/*
 * Each test builds a contact table with TestData.Contacts and fills in extra columns. It exports
 * the table in one format into a new temp folder and reads the result back: a .wab through
 * WABScanner, PST and CSV as text, and vCard as lines. Many input values end in NUL, as values
 * recovered by the scanner do, so the tests also check how the exporter handles those terminators.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using PrinoVex.Recovery.WABSpace;
using Xunit;

namespace WABRecovery.Tests
{
    public class ExporterTests
    {
        /// <summary>
        /// Stored as culture-dependent DateTime.ToString() text; the tests check it back as a
        /// parsed DateTime or as yyyy-MM-dd text, so the exporters must parse this text rather than
        /// copy it.
        /// </summary>
        private static readonly string BIRTHDAY = new DateTime(1990, 3, 7).ToString();

        [Fact]
        public void SavedWabFileIsRecovered()
        {
            // The third contact has an empty Name, so only two rows may come back from the scan.
            DataTable dtabContacts = TestData.Contacts("Ann Archer", "Bob Baker", "");
            // The trailing NUL matches how the scanner leaves recovered text; TestData.Text trims
            // it again when reading back.
            dtabContacts.Rows[0]["Home Street"] = "1 High St\0";
            dtabContacts.Rows[0]["Home City"] = "Leeds";
            // Gender is stored as a code string, and the scan must return the same string.
            dtabContacts.Rows[0]["Gender"] = "1";
            dtabContacts.Rows[0]["Birthday"] = BIRTHDAY;
            dtabContacts.Rows[1]["Business Street"] = "2 Mill Rd";
            dtabContacts.Rows[1]["Business Postal Code"] = "LS1 4AB";
            dtabContacts.Rows[1]["Gender"] = "2";
            string strPath = Path.Combine(TestData.NewFolder(), "saved.wab");

            // ExportWAB takes the SaveAs value cast to int and returns true when the file was
            // written.
            Assert.True(new WABExporter().ExportWAB(dtabContacts, (int)WABExporter.SaveAs.WAB, strPath));
            WABScanner objScanner = new WABScanner();
            // OpenWabFile has to come before ScanWABFile, which reads the opened file.
            objScanner.OpenWabFile(strPath);
            Assert.True(objScanner.ScanWABFile());

            // The row with an empty Name is left out.
            Assert.Equal(2, objScanner.m_dtabContacts.Rows.Count);
            // Single fails on a missing or duplicated name, so each contact must come back exactly
            // once; Name goes through Text because the recovered value keeps its NUL.
            DataRow drAnn = objScanner.m_dtabContacts.Rows.Cast<DataRow>().Single(dr => TestData.Text(dr, "Name") == "Ann Archer");
            DataRow drBob = objScanner.m_dtabContacts.Rows.Cast<DataRow>().Single(dr => TestData.Text(dr, "Name") == "Bob Baker");
            Assert.Equal("ann.archer@example.com", TestData.Text(drAnn, "E-mail Address"));
            Assert.Equal("1 High St", TestData.Text(drAnn, "Home Street"));
            Assert.Equal("Leeds", TestData.Text(drAnn, "Home City"));
            // Compared raw with no trim, so the scanner returns Gender without a NUL terminator.
            Assert.Equal("1", drAnn["Gender"]);
            // Compared as parsed dates, so only the day has to survive and not the text format.
            Assert.Equal(new DateTime(1990, 3, 7), DateTime.Parse(drAnn["Birthday"].ToString()));
            Assert.Equal("bob.baker@example.com", TestData.Text(drBob, "E-mail Address"));
            Assert.Equal("2 Mill Rd", TestData.Text(drBob, "Business Street"));
            Assert.Equal("LS1 4AB", TestData.Text(drBob, "Business Postal Code"));
            Assert.Equal("2", drBob["Gender"]);
            // A Birthday that was never set stays DBNull after the round trip rather than becoming
            // a default date.
            Assert.Equal(DBNull.Value, drBob["Birthday"]);
        }

        [Fact]
        public void SavedPstFileHoldsEachContact()
        {
            // The expected "FullName: Ann Archer" is followed directly by a newline, so the
            // trailing NUL must not reach the PST text.
            DataTable dtabContacts = TestData.Contacts("Ann Archer\0", "Bob Baker");
            // Ann's "2" is expected as olMale and Bob's "1" as olFemale.
            dtabContacts.Rows[0]["Gender"] = "2";
            // Each child ends in NUL, and the expected output is "Cy;Di" without them.
            dtabContacts.Rows[0]["Children"] = "Cy\0;Di\0";
            dtabContacts.Rows[0]["Birthday"] = BIRTHDAY;
            dtabContacts.Rows[1]["Gender"] = "1";
            string strPath = Path.Combine(TestData.NewFolder(), "saved.pst");

            Assert.True(new WABExporter().ExportWAB(dtabContacts, (int)WABExporter.SaveAs.PST, strPath));
            // Items in the PST text are separated by a blank line; RemoveEmptyEntries drops the
            // empty piece after the last item, and the items follow the table's row order.
            string[] arrItems = File.ReadAllText(strPath).Split(new[] { Environment.NewLine + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, arrItems.Length);
            Assert.Contains("FullName: Ann Archer" + Environment.NewLine, arrItems[0]);
            Assert.Contains("Email1Address: ann.archer@example.com" + Environment.NewLine, arrItems[0]);
            Assert.Contains("Gender: olMale", arrItems[0]);
            Assert.Contains("Children: Cy;Di", arrItems[0]);
            // The culture-formatted birthday is written as yyyy-MM-dd.
            Assert.Contains("Birthday: 1990-03-07", arrItems[0]);
            Assert.Contains("FullName: Bob Baker", arrItems[1]);
            Assert.Contains("Email1Address: bob.baker@example.com", arrItems[1]);
            Assert.Contains("Gender: olFemale", arrItems[1]);
        }

        [Fact]
        public void ExportsWriteEachValueOnceAndWhole()
        {
            DataTable dtabContacts = TestData.Contacts("Ann Archer\0");
            dtabContacts.Rows[0]["Birthday"] = BIRTHDAY;
            dtabContacts.Rows[0]["Business Phone"] = "0113 496 0000\0";
            // Four addresses are given, but only three e-mail slots are checked below.
            dtabContacts.Rows[0]["Alternate Emails"] = "a@x.org;b@x.org;c@x.org;d@x.org";
            string strFolder = TestData.NewFolder();

            // vCard: the day is padded and the business phone is written once.
            Assert.True(new WABExporter().ExportWAB(dtabContacts, (int)WABExporter.SaveAs.VCard, strFolder));
            // The vCard export takes a folder and names each file by the contact's position,
            // starting at 1.
            string[] arrCard = File.ReadAllLines(Path.Combine(strFolder, "Recovered_Contact_1.vcf"));
            Assert.Contains("BDAY:1990-03-07", arrCard);
            // Assert.Single requires exactly one TEL;WORK;VOICE line, even though the phone value
            // ends in NUL.
            Assert.Single(arrCard, strLine => strLine.StartsWith("TEL;WORK;VOICE"));

            // PST: a list of four addresses sets the first three.
            string strPst = Path.Combine(strFolder, "saved.pst");
            Assert.True(new WABExporter().ExportWAB(dtabContacts, (int)WABExporter.SaveAs.PST, strPst));
            string strItem = File.ReadAllText(strPst);
            Assert.Contains("Email1Address: a@x.org", strItem);
            Assert.Contains("Email2Address: b@x.org", strItem);
            Assert.Contains("Email3Address: c@x.org", strItem);

            // CSV: the NUL terminators of recovered values are not written, those inside a list
            // as the scanner leaves it included.
            dtabContacts.Rows[0]["Alternate Emails"] = "a@x.org\0;b@x.org\0";
            string strCsv = Path.Combine(strFolder, "saved.csv");
            Assert.True(new WABExporter().ExportWAB(dtabContacts, (int)WABExporter.SaveAs.CSV, strCsv));
            // The raw bytes are read so that a NUL anywhere in the file, header included, fails
            // the test.
            byte[] arrCsv = File.ReadAllBytes(strCsv);
            Assert.DoesNotContain((byte)0, arrCsv);
            // The commas on both sides show that Name is neither the first nor the last column,
            // and that it is written without its NUL.
            Assert.Contains(",Ann Archer,", File.ReadAllText(strCsv));
            // The expected list is followed by a newline, so Alternate Emails is written as the
            // last column of its row.
            Assert.Contains(",a@x.org;b@x.org" + Environment.NewLine, File.ReadAllText(strCsv));
        }
    }
}
