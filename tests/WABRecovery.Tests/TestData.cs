using System;
using System.Data;
using System.IO;
using PrinoVex.Recovery.WABSpace;
using Xunit;

// The forms share one display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WABRecovery.Tests
{
    /// <summary>
    /// Contacts and files that the tests make.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// A table in the layout of WABScanner.m_dtabContacts, one row a name, each with an e-mail
        /// address made from the name.
        /// </summary>
        internal static DataTable Contacts(params string[] p_arrNames)
        {
            DataTable dtabContacts = new WABScanner().m_dtabContacts.Clone();
            foreach (string strName in p_arrNames)
            {
                DataRow drContact = dtabContacts.NewRow();
                drContact["Name"] = strName;
                drContact["E-mail Address"] = strName.TrimEnd('\0').Replace(" ", ".").ToLower() + "@example.com";
                dtabContacts.Rows.Add(drContact);
            }
            return dtabContacts;
        }

        /// <summary>
        /// Saves the contacts as a .wab file through WABExporter and returns its path.
        /// </summary>
        internal static string WabFile(params string[] p_arrNames)
        {
            string strPath = Path.Combine(NewFolder(), "contacts.wab");
            Assert.True(new WABExporter().ExportWAB(Contacts(p_arrNames), (int)WABExporter.SaveAs.WAB, strPath));
            return strPath;
        }

        internal static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wabtest-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// A recovered value without the NUL terminator that the full table keeps.
        /// </summary>
        internal static string Text(DataRow p_drRow, string p_strColumn)
        {
            return p_drRow[p_strColumn].ToString().TrimEnd('\0');
        }
    }
}
