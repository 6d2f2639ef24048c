using System;
using System.Data;
using System.IO;
using System.Text;
using log4net;
using Redemption;
using PrinoVex.Gadgets;
using WABLib;

namespace PrinoVex.Recovery.WABSpace
{
    /// <summary>
    /// Turns a DataTable of recovered contacts into one of four outputs: a WAB file written through
    /// the WABLib COM class, a CSV file, one vCard 2.1 file per row, or a contacts folder in a PST
    /// store opened through Redemption. Rows are matched to target fields by column name. The
    /// table's column names, such as "Name", "E-mail Address" and "Home Street", are therefore the
    /// contract with the caller. Each export raises ExportContact as rows are processed, and once
    /// more at the end.
    /// </summary>
    internal class WABExporter
    {
        /// <summary>
        /// Static logger shared by every instance. It is assigned once in the static constructor,
        /// so it is set before any export method can run. Errors from all four export paths and
        /// from SaveVCard are written here, mostly at Fatal level.
        /// </summary>
        public static ILog m_objLogFile;

        /// <summary>
        /// Progress callback. Each exporter raises it when the integer percentage has grown by at
        /// least 5 points since the last report. It then raises it once more with 100 and the
        /// table's full row count, even if some rows failed. It stays null until a handler is
        /// attached, and every raise checks for that first.
        /// </summary>
        public event OnExportContact ExportContact = null;

        /// <summary>
        /// The values match the iChoice argument of ExportWAB, which casts each member to int for
        /// its switch cases. Any integer outside 1 to 4 falls to the default branch.
        /// </summary>
        internal enum SaveAs
        {
            WAB = 1,
            CSV = 2,
            VCard = 3,
            PST = 4
        }

        /// <summary>
        /// Percentage is the integer percent of rows processed, from 0 to 100. ContactCount is the
        /// number of rows processed so far, or the table's total row count on the closing call.
        /// </summary>
        public delegate void OnExportContact(int Percentage, int ContactCount);

        static WABExporter()
        {
            // The logger name is fixed here, so this class's output follows whatever log4net
            // configuration applies to that name.
            m_objLogFile = LogManager.GetLogger("WAB Scanner");
        }

        public WABExporter()
        {
        }

        /// <summary>
        /// This functions exports the datatable to a WAB, CSV, VCard or PST file.
        /// </summary>
        /// <param name="dtabContacts">Datatable object containing data to be recovered.</param>
        /// <param name="iChoice">Integer specifying the file type (1 WAB, 2 CSV, 3 VCard, 4 PST); any other value fails.</param>
        /// <param name="strDestPath">String containing destination path where the file has to be saved.</param>
        /// <returns>Boolean value specifying whether function execution was successful or not.</returns>
        public bool ExportWAB(DataTable dtabContacts, int iChoice, string strDestPath)
        {
            bool bRes;

            string strExportType = null;
            try
            {
                // Each branch records a label for the log line and hands the table and path
                // unchanged to its exporter. The exporter's bool becomes the result. An unknown
                // choice returns false at once, with nothing logged and no progress raised.
                switch (iChoice)
                {
                    case (int)SaveAs.WAB:
                        strExportType = "WAB";
                        bRes = ExportDataTableToWAB(dtabContacts, strDestPath);
                        break;

                    case (int)SaveAs.CSV:
                        strExportType = "CSV";
                        bRes = ExportDataTableToCSV(dtabContacts, strDestPath);
                        break;

                    case (int)SaveAs.VCard:
                        strExportType = "VCard";
                        bRes = ExportDataTableToVCARD(dtabContacts, strDestPath);
                        break;

                    case (int)SaveAs.PST:
                        strExportType = "PST";
                        bRes = ExportDataTableToPST(dtabContacts, strDestPath);
                        break;

                    default:
                        return false;
                }

                // Reached only after one of the four exporters has returned.
                m_objLogFile.Info("ExportWAB : file " + strDestPath + "export successfully as " + strExportType);
                return bRes;
            }
            catch (Exception e)
            {
                // Any exception that escapes an exporter lands here and becomes a false result.
                m_objLogFile.Fatal("ExportWAB : Exception exporting file : " + strDestPath + " as " + (((int)SaveAs.WAB == iChoice) ? "WAB" : "CSV") + "; Exception : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Exports a datatable to WAB file.
        /// </summary>
        /// <param name="p_dataTableObj">Datatable containing contacts to be exported.</param>
        /// <param name="p_strDestPath">Destination path for the file to be saved</param>
        /// <returns>Returns bool value specifing whether function was able to execute fully or not.</returns>
        private bool ExportDataTableToWAB(DataTable p_dataTableObj, string p_strDestPath)
        {
            // Returns false before touching the WAB library when there is no table or the path is
            // the empty string.
            if (p_dataTableObj == null || p_strDestPath == string.Empty)
            {
                return false;
            }

            WABLib.wjwabClass objWABFile;

            int iReportedPercentage = 0;
            int iPercentage = 0;
            int iCtr = 0;

            try
            {
                // The WAB library object is created first and must open the destination file
                // before any contact can be added.
                objWABFile = new wjwabClass();
                if (objWABFile == null)
                {
                    return false;
                }

                // Open signals failure with 0. The export then stops before any row is read, and
                // no progress is raised.
                if (0 == objWABFile.Open(p_strDestPath))
                {
                    return false;
                }

                iReportedPercentage = 0;
                iPercentage = 0;
                iCtr = 0;

                // Each row becomes one WAB contact. A row that throws is logged and skipped, but
                // the counter and the progress report still advance. The final report therefore
                // counts that row too.
                foreach (DataRow drCurrRow in p_dataTableObj.Rows)
                {
                    try
                    {
                        // CreateNew receives the display name and e-mail and returns 1 when the
                        // contact was made. The SetValue calls that follow take no contact
                        // argument, so they act on the contact just created. Both columns must
                        // exist in the table; otherwise the indexer throws and the row goes to the
                        // catch below.
                        if (1 == objWABFile.CreateNew(drCurrRow["Name"].ToString(), drCurrRow["E-mail Address"].ToString()))
                        {
                            // Contact added, start adding other properties of contact
                            foreach (DataColumn itemColumn in drCurrRow.Table.Columns)
                            {
                                // Maps table column names to WAB property names. Unlike the PST
                                // path, empty values are written too. Columns not listed here,
                                // such as "Alternate Emails", are ignored. "Name" and "E-mail
                                // Address" are written again as DisplayName and EmailAddress,
                                // although CreateNew already received them.
                                switch (itemColumn.ColumnName)
                                {
                                    case "First Name":
                                        objWABFile.SetValue("FirstName", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Middle Name":
                                        objWABFile.SetValue("MiddleName", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Last Name":
                                        objWABFile.SetValue("Surname", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Title":
                                        // "Title" is stored in the WAB "Initial" property with
                                        // trailing NUL characters stripped. Every other column is
                                        // passed on as its plain string form.
                                        objWABFile.SetValue("Initial", drCurrRow[itemColumn].ToString().TrimEnd(new char[] { '\0' }));
                                        break;

                                    case "Name":
                                        objWABFile.SetValue("DisplayName", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Nickname":
                                        objWABFile.SetValue("NickName", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "E-mail Address":
                                        objWABFile.SetValue("EmailAddress", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Home Street":
                                        objWABFile.SetValue("HomeAddress", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Home City":
                                        objWABFile.SetValue("HomeCity", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Home State":
                                        objWABFile.SetValue("HomeState", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Home Postal Code":
                                        objWABFile.SetValue("HomePostal", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Home Country/Region":
                                        objWABFile.SetValue("HomeCountry", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Home Phone":
                                        objWABFile.SetValue("HomePhone", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Home Fax":
                                        objWABFile.SetValue("HomeFax", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Mobile Phone":
                                        objWABFile.SetValue("CellPhone", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Personal Web Page":
                                        objWABFile.SetValue("PersonalPage", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Company":
                                        objWABFile.SetValue("CompanyName", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business Street":
                                        objWABFile.SetValue("BusinessAddress", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business City":
                                        objWABFile.SetValue("BusinessCity", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business Postal Code":
                                        objWABFile.SetValue("BusinessPostal", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business Country/Region":
                                        objWABFile.SetValue("BusinessCountry", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business State":
                                        objWABFile.SetValue("BusinessState", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Job Title":
                                        objWABFile.SetValue("JobTitle", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Department":
                                        objWABFile.SetValue("Department", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Office Location":
                                        objWABFile.SetValue("OfficeLocation", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business Web Page":
                                        objWABFile.SetValue("CompanyURL", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Pager":
                                        objWABFile.SetValue("Pager", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business Fax":
                                        objWABFile.SetValue("BusinessFax", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Business Phone":
                                        objWABFile.SetValue("BusinessPhone", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Spouse":
                                        objWABFile.SetValue("Spouse", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Children":
                                        objWABFile.SetValue("Childrens", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Gender":
                                        objWABFile.SetValue("Gender", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Birthday":
                                        objWABFile.SetValue("Birthday", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Anniversary":
                                        objWABFile.SetValue("Anniversary", drCurrRow[itemColumn].ToString());
                                        break;

                                    case "Notes":
                                        objWABFile.SetValue("Comment", drCurrRow[itemColumn].ToString());
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // When CreateNew does not return 1, the row's name and e-mail are
                            // logged run together with no separator, and no properties are set for
                            // that row.
                            m_objLogFile.Info(drCurrRow["Name"].ToString() + drCurrRow["E-mail Address"].ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        // iCtr in this message is the zero-based index of the failing row, because
                        // it is only incremented after this block.
                        m_objLogFile.Fatal("exportDataTableToCSV: Exception exporting contacts no:" + iCtr + "; Exception 1: " + e.Message);
                    }

                    iCtr++;
                    //////////// For event update
                    iPercentage = (iCtr * 100) / (p_dataTableObj.Rows.Count);
                    if (ExportContact != null && (iPercentage - iReportedPercentage >= 5))
                    {
                        ExportContact(iPercentage, iCtr);
                        iReportedPercentage = iPercentage;
                    }
                }

                // After the loop, 100 is reported with the total row count. This can repeat a 100
                // already sent from inside the loop.
                iPercentage = 100;
                if (ExportContact != null)
                {
                    ExportContact(iPercentage, p_dataTableObj.Rows.Count);
                }
                objWABFile.Close();
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("ExportDataTableToWAB: Exception exporting contacts no:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds one Redemption contact item per row to the default Contacts folder of a PST store
        /// opened at the destination path. Only non-empty values are copied. Returns false after an
        /// alert if the session or store cannot be made, or after logging if any exception occurs.
        /// </summary>
        private bool ExportDataTableToPST(DataTable p_dataTableObj, string p_strDestPath)
        {
            if (p_dataTableObj == null || p_strDestPath == string.Empty)
            {
                return false;
            }

            RDOSession redSession = null;
            RDOPstStore redPstStore = null;
            RDOFolder redRootFolder = null;
            RDOContactItem redContactItem = null;

            int iReportedPercentagePst = 0;
            int iPercentagePst = 0;
            int iCtrPst = 0;

            try
            {
                // The store's display name is the file name up to its first dot. For
                // "C:\Out\my.contacts.pst", LastIndexOf finds the last backslash, the file name is
                // "my.contacts.pst", and splitStr[0] is "my". A path with no backslash gives -1 +
                // 1 = 0, so the whole path is taken as the file name.
                int iLastIndex = p_strDestPath.LastIndexOf('\\');
                string strFileName = p_strDestPath.Substring(iLastIndex + 1);
                string[] splitStr = strFileName.Split(new char[] { '.' });

                redSession = new RDOSessionClass();
                if (redSession == null)
                {
                    // These two failures are reported through Util.ShowAlert as well as by
                    // returning false, whereas the other exporters only log.
                    Util.ShowAlert("PrinoVex WAB Recovery", "Failed to export, Unable to create Session");
                    return false;
                }

                redPstStore = redSession.LogonPstStore(p_strDestPath, 1, splitStr[0], null, null);
                if (redPstStore == null)
                {
                    Util.ShowAlert("PrinoVex WAB Recovery", "Failed to export, Unable to create PST store");
                    return false;
                }

                // Called before GetDefaultFolder so that the store's default folder tree is in
                // place when the contacts folder is looked up.
                redPstStore.ValidateIPMTree();
                redRootFolder = redPstStore.GetDefaultFolder(rdoDefaultFolders.olFolderContacts);

                iReportedPercentagePst = 0;
                iPercentagePst = 0;
                iCtrPst = 0;

                foreach (DataRow currRow in p_dataTableObj.Rows)
                {
                    // Each row creates a new item in the contacts folder. The cast relies on Add
                    // returning a contact item when asked for olContactItem.
                    redContactItem = (RDOContactItem)redRootFolder.Items.Add(rdoItemType.olContactItem);

                    foreach (DataColumn itemColumn in currRow.Table.Columns)
                    {
                        // DBNull and empty values both give an empty string here and are skipped.
                        // Those item properties keep whatever value Add gave them.
                        if (!string.IsNullOrEmpty(currRow[itemColumn].ToString()))
                        {
                            // The column names are the WAB path's set plus "Alternate Emails",
                            // "Business_IP_Phone" and "Servers_Addresses", which only this
                            // exporter reads.
                            switch (itemColumn.ColumnName)
                            {
                                case "First Name":
                                    redContactItem.FirstName = currRow[itemColumn].ToString();
                                    break;

                                case "Middle Name":
                                    redContactItem.MiddleName = currRow[itemColumn].ToString();
                                    break;

                                case "Last Name":
                                    redContactItem.LastName = currRow[itemColumn].ToString();
                                    break;

                                case "Title":
                                    // "Title" fills both the Title and the Initials properties
                                    // with the same text.
                                    redContactItem.Title = currRow[itemColumn].ToString();
                                    redContactItem.Initials = currRow[itemColumn].ToString();
                                    break;

                                case "Name":
                                    redContactItem.FullName = currRow[itemColumn].ToString();
                                    break;

                                case "Nickname":
                                    redContactItem.NickName = currRow[itemColumn].ToString();
                                    break;

                                case "E-mail Address":
                                    redContactItem.Email1Address = currRow[itemColumn].ToString();
                                    break;

                                case "Alternate Emails":
                                    // Alternate Emails is split on ';' and written over the
                                    // primary addresses. A single entry replaces Email1Address, so
                                    // whichever of "E-mail Address" and "Alternate Emails" comes
                                    // later in column order wins. Lists of three or more entries
                                    // set the first three.
                                    string[] strAltEmails = currRow[itemColumn].ToString().Split(new char[] { ';' });
                                    switch (strAltEmails.Length)
                                    {
                                        case 1:
                                            redContactItem.Email1Address = strAltEmails[0];
                                            break;

                                        case 2:
                                            redContactItem.Email1Address = strAltEmails[0];
                                            redContactItem.Email2Address = strAltEmails[1];
                                            break;

                                        default:
                                            redContactItem.Email1Address = strAltEmails[0];
                                            redContactItem.Email2Address = strAltEmails[1];
                                            redContactItem.Email3Address = strAltEmails[2];
                                            break;
                                    }
                                    break;

                                case "Home Street":
                                    redContactItem.HomeAddressStreet = currRow[itemColumn].ToString();
                                    break;

                                case "Home City":
                                    redContactItem.HomeAddressCity = currRow[itemColumn].ToString();
                                    break;

                                case "Home State":
                                    redContactItem.HomeAddressState = currRow[itemColumn].ToString();
                                    break;

                                case "Home Postal Code":
                                    redContactItem.HomeAddressPostalCode = currRow[itemColumn].ToString();
                                    break;

                                case "Home Country/Region":
                                    redContactItem.HomeAddressCountry = currRow[itemColumn].ToString();
                                    break;

                                case "Home Phone":
                                    redContactItem.HomeTelephoneNumber = currRow[itemColumn].ToString();
                                    break;

                                case "Home Fax":
                                    redContactItem.HomeFaxNumber = currRow[itemColumn].ToString();
                                    break;

                                case "Mobile Phone":
                                    redContactItem.MobileTelephoneNumber = currRow[itemColumn].ToString();
                                    break;

                                case "Personal Web Page":
                                    redContactItem.PersonalHomePage = currRow[itemColumn].ToString();
                                    break;

                                case "Company":
                                    redContactItem.CompanyName = currRow[itemColumn].ToString();
                                    break;

                                case "Business Street":
                                    redContactItem.BusinessAddressStreet = currRow[itemColumn].ToString();
                                    break;

                                case "Business City":
                                    redContactItem.BusinessAddressCity = currRow[itemColumn].ToString();
                                    break;

                                case "Business Postal Code":
                                    redContactItem.BusinessAddressPostalCode = currRow[itemColumn].ToString();
                                    break;

                                case "Business Country/Region":
                                    redContactItem.BusinessAddressCountry = currRow[itemColumn].ToString();
                                    break;

                                case "Business State":
                                    redContactItem.BusinessAddressState = currRow[itemColumn].ToString();
                                    break;

                                case "Job Title":
                                    redContactItem.JobTitle = currRow[itemColumn].ToString();
                                    break;

                                case "Department":
                                    redContactItem.Department = currRow[itemColumn].ToString();
                                    break;

                                case "Office Location":
                                    redContactItem.OfficeLocation = currRow[itemColumn].ToString();
                                    break;

                                case "Business Web Page":
                                    redContactItem.BusinessHomePage = currRow[itemColumn].ToString();
                                    break;

                                case "Pager":
                                    redContactItem.PagerNumber = currRow[itemColumn].ToString();
                                    break;

                                case "Business_IP_Phone":
                                    redContactItem.Business2TelephoneNumber = currRow[itemColumn].ToString();
                                    break;

                                case "Business Fax":
                                    redContactItem.BusinessFaxNumber = currRow[itemColumn].ToString();
                                    break;

                                case "Business Phone":
                                    redContactItem.BusinessTelephoneNumber = currRow[itemColumn].ToString();
                                    break;

                                case "Spouse":
                                    redContactItem.Spouse = currRow[itemColumn].ToString();
                                    break;

                                case "Children":
                                    // Splitting on NUL and joining the pieces removes every NUL
                                    // character. For example, "Ann\0Bob\0" becomes "AnnBob". Split
                                    // returns at least one element, so a value made only of NULs
                                    // becomes "".
                                    string[] splitString = currRow[itemColumn].ToString().Split(new char[] { '\0' });
                                    string strChildren = "";
                                    if (splitString.Length != 0)
                                    {
                                        foreach (string item in splitString)
                                        {
                                            strChildren += item;
                                        }
                                    }
                                    redContactItem.Children = strChildren;
                                    break;

                                case "Gender":
                                    // The stored gender code is compared as text. "2" becomes
                                    // male, "1" becomes female, and any other non-empty value
                                    // becomes unspecified.
                                    if (currRow[itemColumn].ToString() == "2")
                                    {
                                        redContactItem.Gender = rdoGender.olMale;
                                    }
                                    else if (currRow[itemColumn].ToString() == "1")
                                    {
                                        redContactItem.Gender = rdoGender.olFemale;
                                    }
                                    else
                                    {
                                        redContactItem.Gender = rdoGender.olUnspecified;
                                    }
                                    break;

                                case "Birthday":
                                    if (currRow[itemColumn].ToString() != string.Empty)
                                    {
                                        // Convert.ToDateTime parses a string value with the
                                        // current culture. The date is rebuilt at midnight, so
                                        // 1990-03-07 14:30 becomes 1990-03-07 00:00. A value that
                                        // does not parse throws out of the row loop to the outer
                                        // catch, and the export returns false.
                                        DateTime dtBirthdate = Convert.ToDateTime(currRow[itemColumn]);
                                        DateTime dtNewBirthdate = new DateTime(dtBirthdate.Year, dtBirthdate.Month, dtBirthdate.Day, 0, 0, 0);
                                        redContactItem.Birthday = dtNewBirthdate;
                                    }
                                    break;

                                case "Anniversary":
                                    if (currRow[itemColumn].ToString() != string.Empty)
                                    {
                                        // Anniversaries follow the same rule as birthdays: the
                                        // time of day is dropped, and a parse failure ends the
                                        // whole export.
                                        DateTime dtAnniversary = Convert.ToDateTime(currRow[itemColumn]);
                                        DateTime dtNewAnniversary = new DateTime(dtAnniversary.Year, dtAnniversary.Month, dtAnniversary.Day, 0, 0, 0);
                                        redContactItem.Anniversary = dtNewAnniversary;
                                    }
                                    break;

                                case "Notes":
                                    redContactItem.Body = currRow[itemColumn].ToString();
                                    break;

                                case "Servers_Addresses":
                                    redContactItem.NetMeetingServer = currRow[itemColumn].ToString();
                                    break;
                            }
                        }
                    }

                    // There is no per-row catch in this exporter. An exception on any row ends the
                    // export with false, while items saved for earlier rows stay in the store.
                    redContactItem.Sent = true;
                    redContactItem.Save();
                    iCtrPst++;
                    //////////// For event update
                    iPercentagePst = (iCtrPst * 100) / (p_dataTableObj.Rows.Count);
                    if (ExportContact != null && (iPercentagePst - iReportedPercentagePst >= 5))
                    {
                        ExportContact(iPercentagePst, iCtrPst);
                        iReportedPercentagePst = iPercentagePst;
                    }
                }

                iPercentagePst = 100;
                if (ExportContact != null)
                {
                    ExportContact(iPercentagePst, p_dataTableObj.Rows.Count);
                }

                // Runs after the final progress report. A full garbage collection comes first,
                // then the session is logged off if it is still logged on.
                GC.Collect();
                if (redSession != null && redSession.LoggedOn)
                {
                    redSession.Logoff();
                }

                redPstStore = null;
                redSession = null;
            }
            catch (Exception ex)
            {
                // Logs the stack trace instead of the message, and no alert is shown for errors
                // that reach this point.
                m_objLogFile.Fatal("ExportDataTableToPST : Failed to export, Error creating pst store" + ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exports a datatable to VCard files, one file per contact.
        /// </summary>
        /// <param name="p_dataTableObj">Datatable containing contacts to be exported.</param>
        /// <param name="p_strDestPath">Destination folder for the files to be saved</param>
        /// <returns>Returns bool value specifing whether function was able to execute fully or not.</returns>
        private bool ExportDataTableToVCARD(DataTable p_dataTableObj, string p_strDestPath)
        {
            // Writes one vCard 2.1 file per row into the folder p_strDestPath. The result is
            // decided by whether any card was saved, not by whether every row succeeded.
            if (p_dataTableObj == null || p_strDestPath == string.Empty)
            {
                return false;
            }

            // strFileData accumulates one card's text and is restarted from "BEGIN:VCARD" for each
            // row. strTempValue holds the value being appended.
            string strFileData = "";
            string strTempValue = "";

            int iReportedPercentage = 0;
            int iPercentage = 0;
            int iCtr = 0;
            // Set once any card file is written, and never cleared again.
            bool bSaved = false;

            try
            {
                // Starting header

                foreach (DataRow itemRow in p_dataTableObj.Rows)
                {
                    // Each row has its own try, so a row that throws is logged and the loop moves
                    // on. Every column read by name below must exist in the table. If one is
                    // missing, the indexer throws on every row and no card is saved.
                    try
                    {
                        // Start of file
                        strFileData = "BEGIN:VCARD";

                        // Version number
                        strFileData = strFileData + Environment.NewLine + "VERSION:2.1";

                        //Ending Header

                        // Last Name; First Name; Middle Name
                        if (itemRow["Last Name"].ToString() != "" || itemRow["First Name"].ToString() != "" || itemRow["Middle Name"].ToString() != "")
                        {
                            // N holds "Last;First;Middle", with ";Title" added when a title
                            // exists. The title therefore lands in the fourth component, which
                            // vCard uses for the name prefix. For example, Smith, Jane, Ann and Dr
                            // give "Smith;Jane;Ann;Dr". Trailing NULs are trimmed from each part.
                            strTempValue = itemRow["Last Name"].ToString().TrimEnd(new char[] { '\0' }) + ";" + itemRow["First Name"].ToString().TrimEnd(new char[] { '\0' }) + ";" + itemRow["Middle Name"].ToString().TrimEnd(new char[] { '\0' });

                            if (itemRow["Title"].ToString() != "")
                            {
                                strTempValue += ";" + itemRow["Title"].ToString().TrimEnd(new char[] { '\0' });
                            }
                            strFileData += Environment.NewLine + "N;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        // Name
                        if (itemRow["Name"].ToString() != "")
                        {
                            var objUnicodeEncoding = new UnicodeEncoding();

                            strTempValue = itemRow["Name"].ToString().TrimEnd(new char[] { '\0' });
                            // The round trip through UTF-16 returns well-formed text unchanged. A
                            // lone surrogate character comes back as the replacement character
                            // U+FFFD.
                            strFileData += Environment.NewLine + "FN;ENCODING=QUOTED-PRINTABLE:" + objUnicodeEncoding.GetString(objUnicodeEncoding.GetBytes(strTempValue));
                        }

                        // Gender
                        if (itemRow["Gender"].ToString() != "")
                        {
                            strTempValue = itemRow["Gender"].ToString().TrimEnd(new char[] { '\0' });
                            // The gender code is written exactly as stored, under an X- extension
                            // property rather than a standard vCard one.
                            strFileData += Environment.NewLine + "X-WAB-GENDER:" + strTempValue;
                        }

                        // Company
                        if (itemRow["Company"].ToString() != "")
                        {
                            strTempValue = itemRow["Company"].ToString().TrimEnd(new char[] { '\0' });

                            if (itemRow["Department"].ToString() != "")
                            {
                                strTempValue += ";" + itemRow["Department"].ToString().TrimEnd(new char[] { '\0' });
                            }

                            // ORG is written as "Company" or "Company;Department". A department
                            // without a company produces no ORG line.
                            strFileData += Environment.NewLine + "ORG;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        // Position
                        if (itemRow["Job Title"].ToString() != "")
                        {
                            strTempValue = itemRow["Job Title"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "TITLE;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }
                        // Home Phone
                        if (itemRow["Home Phone"].ToString() != "")
                        {
                            strTempValue = itemRow["Home Phone"].ToString().TrimEnd(new char[] { '\0' });
                            // Each phone or fax column yields its own TEL line, typed HOME, WORK
                            // or CELL and VOICE or FAX. An empty column produces no line.
                            strFileData += Environment.NewLine + "TEL;HOME;VOICE;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }
                        // Home Fax
                        if (itemRow["Home Fax"].ToString() != "")
                        {
                            strTempValue = itemRow["Home Fax"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "TEL;HOME;FAX;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }
                        // Mobile Phone
                        if (itemRow["Mobile Phone"].ToString() != "")
                        {
                            strTempValue = itemRow["Mobile Phone"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "TEL;CELL;VOICE;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }
                        // Business Phone
                        if (itemRow["Business Phone"].ToString() != "")
                        {
                            strTempValue = itemRow["Business Phone"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "TEL;WORK;VOICE;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }
                        // Business Fax
                        if (itemRow["Business Fax"].ToString() != "")
                        {
                            strTempValue = itemRow["Business Fax"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "TEL;WORK;FAX;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        // Home Address
                        if (itemRow["Home Street"].ToString() != "" || itemRow["Home City"].ToString() != "" || itemRow["Home State"].ToString() != "" || itemRow["Home Country/Region"].ToString() != "" || itemRow["Home Postal Code"].ToString() != "")
                        {
                            // A HOME address line is written if any of its five parts is
                            // non-empty. The two leading semicolons leave the post-office-box and
                            // extended-address components empty. Street, city, state, postal code
                            // and country then fall into vCard's order, as in
                            // ";;Street;City;State;Code;Country".
                            strTempValue = ";;" + itemRow["Home Street"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Home City"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Home State"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Home Postal Code"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Home Country/Region"].ToString().TrimEnd(new char[] { '\0' });

                            strFileData += Environment.NewLine + "ADR;HOME;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        // Business Address
                        if (itemRow["Business Street"].ToString() != "" || itemRow["Business City"].ToString() != "" || itemRow["Business State"].ToString() != "" || itemRow["Business Postal Code"].ToString() != "" || itemRow["Business Country/Region"].ToString() != "")
                        {
                            // For WORK, the post-office box stays empty and "Office Location"
                            // fills the extended-address slot, so the line begins with one
                            // semicolon instead of two. Office Location alone does not cause the
                            // line to be written.
                            strTempValue = ";" + itemRow["Office Location"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Business Street"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Business City"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Business State"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Business Postal Code"].ToString().TrimEnd(new char[] { '\0' })
                                + ";" + itemRow["Business Country/Region"].ToString().TrimEnd(new char[] { '\0' });

                            strFileData += Environment.NewLine + "ADR;WORK;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        // Personal Web Page
                        if (itemRow["Personal Web Page"].ToString() != "")
                        {
                            strTempValue = itemRow["Personal Web Page"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "URL;HOME;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        // Business Web Page
                        if (itemRow["Business Web Page"].ToString() != "")
                        {
                            strTempValue = itemRow["Business Web Page"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "URL;WORK;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        //E-mails
                        if (itemRow["E-mail Address"].ToString() != "")
                        {
                            strTempValue = itemRow["E-mail Address"].ToString().TrimEnd(new char[] { '\0' });
                            // Only the primary address carries PREF.
                            strFileData += Environment.NewLine + "EMAIL;PREF;INTERNET;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }
                        if (itemRow["Alternate Emails"].ToString() != "")
                        {
                            strTempValue = itemRow["Alternate Emails"].ToString().TrimEnd(new char[] { '\0' });
                            // Alternate addresses are split on ';', and each entry that differs
                            // from "E-mail Address" gets its own EMAIL line without PREF. With
                            // primary "a@x" and alternates "a@x;b@x", only b@x is added. The
                            // comparison uses the primary value before any NUL trimming.
                            var arrAddress = strTempValue.Split(';');

                            for (int i = 0; i < arrAddress.Length; i++)
                            {
                                if (arrAddress[i] != itemRow["E-mail Address"].ToString())
                                {
                                    strFileData += Environment.NewLine + "EMAIL;INTERNET;ENCODING=QUOTED-PRINTABLE:" + arrAddress[i].TrimEnd(new char[] { '\0' });
                                }
                            }
                        }

                        //// vCards can have different formats for Date entries, handling it in a try/catch block
                        if (itemRow["Birthday"].ToString() != "")
                        {
                            try
                            {
                                // This is the only block in the row that swallows its own
                                // exception.
                                var objBirthday = Convert.ToDateTime(itemRow["Birthday"]);
                                // The month and the day are zero-padded. For example, 7 March
                                // 1990 gives "1990-03-07". A date that cannot be parsed leaves
                                // out BDAY and keeps the rest of the card.
                                strFileData = strFileData + Environment.NewLine
                                    + "BDAY:" + objBirthday.Year + "-"
                                    + objBirthday.Month.ToString("00") + "-"
                                    + objBirthday.Day.ToString("00");
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // Notes
                        if (itemRow["Notes"].ToString() != "")
                        {
                            strTempValue = itemRow["Notes"].ToString().TrimEnd(new char[] { '\0' });
                            // Line breaks in notes, CRLF pairs and lone CRs or LFs alike, are
                            // flattened to spaces, so the note stays on one vCard line.
                            strTempValue = strTempValue.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' '); // Replacing new line character in Notes section with space
                            strFileData += Environment.NewLine + "NOTE;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        // Nickname
                        if (itemRow["Nickname"].ToString() != "")
                        {
                            strTempValue = itemRow["Nickname"].ToString().TrimEnd(new char[] { '\0' });
                            strFileData += Environment.NewLine + "NICKNAME;ENCODING=QUOTED-PRINTABLE:" + strTempValue;
                        }

                        //////////// For event update
                        iCtr++;
                        // The counter advances before the card is saved, so it also numbers the
                        // file; the first card is Recovered_Contact_1.vcf. Progress follows the
                        // same 5-point rule as the other exporters.
                        iPercentage = (iCtr * 100) / (p_dataTableObj.Rows.Count);
                        if (ExportContact != null && (iPercentage - iReportedPercentage >= 5))
                        {
                            ExportContact(iPercentage, iCtr);
                            iReportedPercentage = iPercentage;
                        }

                        //END
                        strFileData += Environment.NewLine + "END:VCARD";
                        // The trailing line break leaves the file ending in a newline after
                        // END:VCARD.
                        strFileData += Environment.NewLine;

                        // Files are named inside the destination folder with a backslash
                        // separator. File.Create in SaveVCard replaces any existing file of the
                        // same name. A failed write is logged by SaveVCard and only leaves bSaved
                        // unchanged.
                        if (SaveVCard(p_strDestPath + "\\Recovered_Contact_" + iCtr.ToString() + ".vcf", strFileData))
                        {
                            bSaved = true;
                        }
                        strFileData = ""; // Emptying the string for next use
                    }
                    catch (Exception ex)
                    {
                        // iCtr here counts the rows that had reached the counter before this one.
                        m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + iCtr + "; Exception 1: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only exceptions outside the per-row try reach this catch. The method still
                // reports 100 and computes its result afterwards.
                m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + ex.Message);
            }
            // The VCard export reports 100%, and returns true when at least one card was saved or
            // the table has no rows; rows or files that failed appear only in the log.
            iPercentage = 100;
            if (ExportContact != null)
            {
                ExportContact(iPercentage, p_dataTableObj.Rows.Count);
            }
            return bSaved || p_dataTableObj.Rows.Count == 0;
        }

        /// <summary>
        /// Saving a vCard file in the given destination
        /// </summary>
        /// <param name="strDestination">Containing path where the file has to be saved.</param>
        /// <param name="data">String containing data to be saved.</param>
        /// <returns>Returns bool value specifing whether the file was written or not.</returns>
        private bool SaveVCard(string strDestination, string data)
        {
            // File.Create creates the file or truncates an existing one. The text is turned into
            // bytes with Encoding.Default and written as a raw byte array. The ASCII encoding
            // given to BinaryWriter therefore does not affect the output. Any failure to create or
            // write is logged and returned as false.
            try
            {
                using FileStream objFile = File.Create(strDestination);
                using BinaryWriter msSave = new BinaryWriter(objFile, Encoding.ASCII);

                msSave.Write(Encoding.Default.GetBytes(data));

                msSave.Close();
                objFile.Close();
            }
            catch (Exception exp)
            {
                m_objLogFile.Fatal("Couldn't create file " + strDestination + " Exception : " + exp.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exports a datatable to CSV file.
        /// </summary>
        /// <param name="p_dataTableObj">Datatable containing contacts to be exported.</param>
        /// <param name="p_strDestPath">Destination path for the file to be saved</param>
        /// <returns>Returns bool value specifing whether function was able to execute fully or not.</returns>
        private bool ExportDataTableToCSV(DataTable p_dataTableObj, string p_strDestPath)
        {
            // Writes a header of column names and then one line per row, with values joined by
            // commas and no quoting. removeInvalidCharacters replaces the characters that would
            // otherwise break that layout. A row that throws is logged and the loop continues. A
            // failure to open the file, or any other failure outside the row try, returns false.
            int iReportedPercentage = 0;
            int iPercentage = 0;
            int iCtr = 0;
            bool[] useColumn = null;
            string strTempValue = "";
            StreamWriter objSWriter = null;

            if (p_dataTableObj == null || p_strDestPath == string.Empty)
            {
                return false;
            }

            try
            {
                // With append set to false, the file is created or overwritten, using the
                // process's default encoding.
                objSWriter = new StreamWriter(p_strDestPath, false, Encoding.Default);

                if (objSWriter == null)
                {
                    return false;
                }

                int iColumns = p_dataTableObj.Columns.Count;
                if (iColumns <= 0)
                {
                    // A table without columns returns true after writing nothing. The finally
                    // block closes the writer, so an empty file remains, and no progress is
                    // raised.
                    return true;
                }
                else
                {
                    // A new bool array starts all false, so every column passes the useColumn
                    // tests, both in the header and in each row.
                    useColumn = new bool[iColumns];

                    // Write Columns to file.
                    for (int i = 0; i < iColumns; i++)
                    {
                        if (useColumn[i] == false)
                        {
                            // Writing a DataColumn writes its string form, which is the column
                            // name when the column has no expression. Header names do not pass
                            // through removeInvalidCharacters.
                            objSWriter.Write(p_dataTableObj.Columns[i]);
                            // Separators go only between fields, so n columns give n-1 commas and
                            // no trailing comma. For example, three columns give "a,b,c".
                            if (i < iColumns - 1)
                                objSWriter.Write(",");
                        }
                    }
                }

                // The writer's NewLine defaults to Environment.NewLine. The same terminator ends
                // the header and every row.
                objSWriter.Write(objSWriter.NewLine);

                foreach (DataRow dtaRow in p_dataTableObj.Rows)
                {
                    try
                    {
                        for (int j = 0; j < iColumns; j++)
                        {
                            if (useColumn[j] == false)
                            {
                                strTempValue = "";

                                // A DBNull value writes nothing, but its comma is still written,
                                // so later columns stay aligned with the header.
                                if (!Convert.IsDBNull(dtaRow[j]))
                                {
                                    // All NUL characters are removed, not only trailing ones,
                                    // before the value is cleaned for CSV.
                                    strTempValue = dtaRow[j].ToString().Replace("\0", "");
                                    removeInvalidCharacters(ref strTempValue);
                                    if (j == 3)
                                    {
                                        // Only the fourth column, index 3, is round-tripped
                                        // through Encoding.Default. Characters that encoding
                                        // cannot represent are replaced before writing.
                                        strTempValue = Encoding.Default.GetString(Encoding.Default.GetBytes(strTempValue));
                                    }
                                    objSWriter.Write(strTempValue);
                                }

                                if (j < iColumns - 1)
                                    objSWriter.Write(",");
                            }
                        }
                        objSWriter.Write(objSWriter.NewLine); // After each row new line character will be inserted
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Fatal("exportDataTableToCSV: Exception exporting contacts no:" + iCtr + "; Exception 1: " + ex.Message);
                    }

                    // The counter advances whether or not the row was written, so the final report
                    // includes failed rows.
                    iCtr++;

                    //////////// For event update
                    iPercentage = (iCtr * 100) / (p_dataTableObj.Rows.Count);
                    if (ExportContact != null && (iPercentage - iReportedPercentage >= 5))
                    {
                        ExportContact(iPercentage, iCtr);
                        iReportedPercentage = iPercentage;
                    }
                }

                // The writer is closed before the final 100 is reported, so the file is complete
                // by the time a handler sees 100. The second Close in finally then does nothing.
                objSWriter.Close();

                iPercentage = 100;
                if (ExportContact != null)
                {
                    ExportContact(iPercentage, p_dataTableObj.Rows.Count);
                }

                return true;
            }
            catch (Exception ex)
            {
                // iCtr shows how many rows had been processed when the failure happened.
                m_objLogFile.Fatal("exportDataTableToCSV: Exception exporting contacts no:" + iCtr + "; Exception 2: " + ex.Message);
                return false;
            }
            finally
            {
                // Runs on every path, including the early returns, so the file handle is released
                // in all of them.
                if (objSWriter != null)
                    objSWriter.Close();
            }
        }

        /// <summary>
        /// Take strTempValue as reference and replaces unwanted characters (new lines, quotes, commas)
        /// </summary>
        /// <param name="f_strTempValue">String whose unwanted cahracters needs to be replaced.</param>
        private static void removeInvalidCharacters(ref string f_strTempValue)
        {
            // Any exception is swallowed, and the replacements already made stay in the value.
            try
            {
                // In case of CSV file all the unwanted characters will be replaced
                if (f_strTempValue.Contains(Environment.NewLine))
                {
                    // Environment.NewLine is replaced first, so on Windows "a\r\nb" becomes "a;b"
                    // rather than "a ;b". After that, a lone "\n" becomes ';' and a lone "\r"
                    // becomes a space.
                    f_strTempValue = f_strTempValue.Replace(Environment.NewLine, ";");
                }
                if (f_strTempValue.Contains("\n"))
                {
                    f_strTempValue = f_strTempValue.Replace("\n", ";");
                }
                if (f_strTempValue.Contains("\r"))
                {
                    f_strTempValue = f_strTempValue.Replace("\r", " ");
                }
                if (f_strTempValue.Contains("\""))
                {
                    // Double and single quotes both become a backtick, and commas become ';'. For
                    // example, O'Neil, "Jo" becomes O`Neil; `Jo`. After this step, no field holds
                    // a comma, quote or line break, which is why the CSV writer never quotes
                    // fields.
                    f_strTempValue = f_strTempValue.Replace("\"", "`");
                }
                if (f_strTempValue.Contains("'"))
                {
                    f_strTempValue = f_strTempValue.Replace("'", "`");
                }
                if (f_strTempValue.Contains(","))
                {
                    f_strTempValue = f_strTempValue.Replace(",", ";");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
