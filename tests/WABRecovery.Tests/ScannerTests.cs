/*
 * Tests WABScanner on .wab files that TestData writes through WABExporter, some of them cut down
 * or built byte by byte. It covers finding the index when it crosses a 2048-byte block boundary,
 * giving up on a small file that has none, failing on a missing path, reporting progress, and
 * filtering recovered rows by first letters or a search term. Scans that might never end run
 * through ScanInTime, so a hang becomes a test failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PrinoVex.Recovery.WABSpace;
using Xunit;

namespace WABRecovery.Tests
{
    public class ScannerTests
    {
        /// <summary>
        /// Scans the file on another thread, so that a scan that never returns fails the test; null
        /// when ScanWABFile returns false.
        /// </summary>
        private static async Task<WABScanner> ScanInTime(string p_strPath)
        {
            WABScanner objScanner = new WABScanner();
            objScanner.OpenWabFile(p_strPath);
            Task<bool> objScan = Task.Run(() => objScanner.ScanWABFile());
            // WhenAny returns whichever task finishes first; if the 20-second delay wins,
            // Assert.Same fails instead of the test hanging, though the scan task keeps running.
            Assert.Same(objScan, await Task.WhenAny(objScan, Task.Delay(TimeSpan.FromSeconds(20))));
            // The scan has already finished here, so this await only reads its bool result.
            return await objScan ? objScanner : null;
        }

        [Fact]
        public async Task IndexStraddlingABlockBoundaryIsFound()
        {
            // 165 bytes taken out of the header put the index at 2047, across the 2048 boundary.
            string strPath = TestData.WabFile("Ann Archer", "Bob Baker");
            List<byte> lstBytes = File.ReadAllBytes(strPath).ToList();
            // Removes 165 bytes starting at offset 16, shifting everything after them down by that
            // amount.
            lstBytes.RemoveRange(16, 165);
            File.WriteAllBytes(strPath, lstBytes.ToArray());

            WABScanner objScanner = await ScanInTime(strPath);
            Assert.NotNull(objScanner);
            // "#ALL#" with no search term returns every recovered row, here in file order.
            Assert.Equal(new[] { "Ann Archer", "Bob Baker" }, objScanner.FilterContacts("#ALL#", "").Rows.Cast<DataRow>().Select(dr => dr["Name"]));
        }

        [Fact]
        public async Task SmallFileWithoutIndexReturnsFalse()
        {
            string strPath = Path.Combine(TestData.NewFolder(), "small.wab");
            byte[] arrBytes = new byte[300];
            arrBytes[100] = 2;
            // A 300-byte file with no index, which the scan must reject within the time limit.
            File.WriteAllBytes(strPath, arrBytes);

            Assert.Null(await ScanInTime(strPath));
        }

        [Fact]
        public void OpenWabFileThrowsForAMissingFile()
        {
            // The missing file is reported by OpenWabFile itself, before any scan.
            Assert.Throws<FileNotFoundException>(() => new WABScanner().OpenWabFile(Path.Combine(TestData.NewFolder(), "none.wab")));
        }

        [Fact]
        public void CountIsTheNumberOfIndexRecords()
        {
            WABScanner objScanner = new WABScanner();
            List<string> lstReports = new List<string>();
            // Each report is stored as percentage, count and message joined by spaces.
            objScanner.ContactFound += (iPercentage, iCount, strMessage) => lstReports.Add(iPercentage + " " + iCount + " " + strMessage);
            objScanner.OpenWabFile(TestData.WabFile("Ann", "Bob", "Cy", "Di"));

            Assert.True(objScanner.ScanWABFile());
            Assert.Equal(4, objScanner.NoOfContacts);
            // At least one report, at 10 percent, carries the final count of 4 with the message
            // "Scanning".
            Assert.Contains("10 4 Scanning", lstReports);
            Assert.Equal(4, objScanner.m_dtabContacts.Rows.Count);
        }

        [Fact]
        public async Task FilterByLettersOrSearchTerm()
        {
            WABScanner objScanner = await ScanInTime(TestData.WabFile("Ann Archer", "Bob Baker", "Cy Baker", "Di Dent"));
            // Joins the names in table order, so each assertion checks the order as well as the
            // members.
            Func<DataTable, string> Names = dtab => string.Join(",", dtab.Rows.Cast<DataRow>().Select(dr => dr["Name"]));

            Assert.Equal("Ann Archer,Bob Baker", Names(objScanner.FilterContacts("ab", "")));
            // "baker" matches "Baker", so the search term is matched without regard to case.
            Assert.Equal("Bob Baker,Cy Baker", Names(objScanner.FilterContacts("", "baker")));
            // "di.dent@" occurs only in the generated e-mail address, so the search also covers
            // that column.
            Assert.Equal("Di Dent", Names(objScanner.FilterContacts("", "di.dent@")));
            // The letters take priority over a search term given with them.
            Assert.Equal("Ann Archer,Cy Baker", Names(objScanner.FilterContacts("ac", "dent")));
            Assert.Equal(4, objScanner.FilterContacts("#ALL#", "").Rows.Count);
        }
    }
}
