/*
 * Recovers contacts from an address book file in two passes and exposes them as DataTables for
 * display and filtering. OpenWabFile stores the path, and every later step reopens the file by
 * that path. ScanWABFile first calls PatternScan, which searches the start of the file for the
 * bytes 02 00 00 00 and passes each hit to ReadIndexRecords; that method collects record-id/offset
 * pairs, checking each one with IsValidIndexNumber. For every pair, ReadDataArraySection decodes
 * the property list at that offset through GetReferenceTypeValue and adds one row to each table,
 * and progress is reported through the ContactFound event. FilterContacts later queries the grid
 * table with LIKE filters built from escaped user text, and nothing here clears the tables or the
 * offset map between scans.
 */
using System;
using System.IO;
using log4net;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Text;//Encoding,StringBuilder

namespace PrinoVex.Recovery.WABSpace
{
    public class WABScanner
    {
        #region [ Private Variables ]

        private byte[] MagicNo;
        private int Count1;
        /// <summary>
        /// Number of valid index pairs from the ReadIndexRecords run that succeeded; sent as the
        /// contact count in the first "Scanning" progress report.
        /// </summary>
        private int IndexCount;
        /// <summary>
        /// Set only by OpenWabFile; PatternScan, ReadIndexRecords, IsValidIndexNumber and
        /// ReadDataArraySection all reopen or measure the file through this path, so OpenWabFile
        /// must run before ScanWABFile.
        /// </summary>
        private string FilePath;
        public int NoOfContacts;
        /// <summary>
        /// Filled only by ReadIndexRecords, which keeps the first offset seen for a record id; the
        /// offsets are already shifted by BytesDeleted, so ReadDataArraySection seeks to them from
        /// the start of the file.
        /// </summary>
        private Hashtable RecID_OffsetMap;//key=recordid , value=offset to it's data
        public Hashtable m_hshContact;
        public Hashtable m_hshEmail;
        /// <summary>
        /// Full record table, one row per decoded contact, with text values kept exactly as
        /// decoded, including any trailing '\0' characters.
        /// </summary>
        public DataTable m_dtabContacts;
        /// <summary>
        /// Display subset of the same contacts, added in the same order as m_dtabContacts, with
        /// trailing '\0' trimmed; this is the table FilterContacts searches.
        /// </summary>
        public DataTable m_dtabContactsForGrid;
        public static ILog m_objLogFile;
        #endregion [ Private Variables ]




        #region [ Public Variables ]

        /// <summary>
        /// Percentage runs from 0 to 100 in ScanWABFile: 0 while reading the header, 10 when
        /// scanning starts, then 10 plus the share of records processed.
        /// </summary>
        public delegate void OnContactFound(int Percentage, int ContactCount, string Message);
        public event OnContactFound ContactFound;

        #endregion [ Public Variables ]







        /// <summary>
        /// Emums for index of Tabs
        /// </summary>
        internal enum TabID
        {
            NAME = 1,
            LASTNAME = 2,
            FIRSTNAME = 3,
            EMAIL = 4,
            NICKNAME = 5
        };
        /// <summary>
        /// Static constructor, creates the logger
        /// </summary>
        static WABScanner()
        {
            m_objLogFile = LogManager.GetLogger("WAB Scanner");
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public WABScanner()
        {
            MagicNo = new byte[16];
            RecID_OffsetMap = new Hashtable();
            m_hshContact = new Hashtable();
            m_hshEmail = new Hashtable();
            m_dtabContacts = new DataTable();

            // Loads log4net settings from the application configuration file for the shared static
            // logger.
            log4net.Config.XmlConfigurator.Configure();
            m_dtabContactsForGrid = new DataTable();
            // The columns must exist before ReadDataArraySection creates rows, because it fills
            // the rows by column name.
            InitDataTab();
            Count1 = 0;
            IndexCount = 0;
            NoOfContacts = 0;
        }
        /// <summary>
        /// Initializes the data table
        /// </summary>
        private void InitDataTab()
        {
            // The grid table holds only the seven name and e-mail columns that FilterContacts
            // searches and sorts on.
            m_dtabContactsForGrid.Columns.Add("Name");
            m_dtabContactsForGrid.Columns.Add("E-mail Address");
            m_dtabContactsForGrid.Columns.Add("Title");
            m_dtabContactsForGrid.Columns.Add("First Name");
            m_dtabContactsForGrid.Columns.Add("Middle Name");
            m_dtabContactsForGrid.Columns.Add("Last Name");
            m_dtabContactsForGrid.Columns.Add("Nickname");

            // Every column name assigned in the ReadDataArraySection switch must appear here,
            // since the DataRow indexer throws for an unknown column name.
            m_dtabContacts.Columns.Add("First Name");
            m_dtabContacts.Columns.Add("Last Name");
            m_dtabContacts.Columns.Add("Middle Name");
            m_dtabContacts.Columns.Add("Name");
            m_dtabContacts.Columns.Add("Title");
            m_dtabContacts.Columns.Add("Nickname");
            m_dtabContacts.Columns.Add("E-mail Address");
            m_dtabContacts.Columns.Add("Home Street");
            m_dtabContacts.Columns.Add("Home City");
            m_dtabContacts.Columns.Add("Home Postal Code");
            m_dtabContacts.Columns.Add("Home State");
            m_dtabContacts.Columns.Add("Home Country/Region");
            m_dtabContacts.Columns.Add("Home Phone");
            m_dtabContacts.Columns.Add("Home Fax");
            m_dtabContacts.Columns.Add("Mobile Phone");
            m_dtabContacts.Columns.Add("Personal Web Page");
            m_dtabContacts.Columns.Add("Business Street");
            m_dtabContacts.Columns.Add("Business City");
            m_dtabContacts.Columns.Add("Business Postal Code");
            m_dtabContacts.Columns.Add("Business State");
            m_dtabContacts.Columns.Add("Business Country/Region");
            m_dtabContacts.Columns.Add("Business Web Page");
            m_dtabContacts.Columns.Add("Business Phone");
            m_dtabContacts.Columns.Add("Business Fax");
            m_dtabContacts.Columns.Add("Pager");
            m_dtabContacts.Columns.Add("Company");
            m_dtabContacts.Columns.Add("Job Title");
            m_dtabContacts.Columns.Add("Department");
            m_dtabContacts.Columns.Add("Office Location");
            m_dtabContacts.Columns.Add("Notes");
            m_dtabContacts.Columns.Add("Business_IP_Phone");
            m_dtabContacts.Columns.Add("Spouse");
            m_dtabContacts.Columns.Add("Children");
            m_dtabContacts.Columns.Add("Gender");
            m_dtabContacts.Columns.Add("Birthday");
            m_dtabContacts.Columns.Add("Anniversary");
            m_dtabContacts.Columns.Add("SendMethod");
            m_dtabContacts.Columns.Add("Servers_Addresses");
            m_dtabContacts.Columns.Add("Alternate Emails"); 
            
        }




        #region [ File Related Methods ]
        /// <summary>
        /// Opens the indexd database file
        /// </summary>
        /// <param name="FileName">File to be Open</param>
        /// <returns>true if success, false otherwise</returns>
        public bool OpenWabFile(string FileName)
        {
            BinaryReader WABFile;
            FilePath = FileName;
            // FileMode.Open throws when the file does not exist, and that exception reaches the
            // caller instead of producing false; the file is closed again at once, and later steps
            // reopen it by FilePath.
            WABFile = new BinaryReader(new FileStream(FileName, FileMode.Open));
            if (WABFile != null)
            {
                WABFile.Close();
                return true;
            }
            WABFile.Close();
            return false;
        }
        /// <summary>
        /// Scans Indexed Database file for contacts
        /// </summary>
        /// <returns>true if success,false otherwise</returns>
        public bool ScanWABFile()
        {
            if (ContactFound != null)
                ContactFound(0, 0, "Reading File Header");

            // PatternScan fills RecID_OffsetMap as a side effect; when it finds no valid index
            // pair there is nothing to decode.
            if (!PatternScan("02000000"))
                return false;

            try
            {

                if (ContactFound != null)
                    ContactFound(10, IndexCount, "Scanning");

                int i = 0, Count = 0, LastCount = 0;
                // Hashtable enumeration does not follow record-id order, so rows are added in
                // whatever order the map yields.
                foreach (int RecordId in RecID_OffsetMap.Keys)
                {
                    // An exception from any one record ends the loop through the catch below, and
                    // rows added before it stay in the tables.
                    ReadDataArraySection(RecordId, (int)RecID_OffsetMap[RecordId]);
                    i++;
                    // Maps progress onto the 10 to 100 range and reports only in steps of at least
                    // five points. With 200 records, i = 12 gives Count = 12 * 90 / 200 = 5, so 15
                    // is reported, and the next report waits until Count reaches 10.
                    Count = i * 90 / RecID_OffsetMap.Count;
                    if (ContactFound != null && (Count - LastCount) >= 5)
                    {
                        ContactFound((Count + 10), i, "Recovering contacts");
                        LastCount = Count;
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Fatal("ScanWABFile: Error while reading DataArray Section : " + Ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Performs a string search for ('02000000'),then searches for index records in the chunk
        /// </summary>
        /// <param name="Pattern">string to be searched for</param>
        /// <returns>true if index records were found, false otherwise</returns>
        private bool PatternScan(string Pattern)
        {
            FileInfo FInfo = null;
            BinaryReader WabFile = null;
            byte[] Buffer = new byte[256];
            bool Found = false;
            int index = -1;
            long f_offset = -1;
            long BytesDeleted = 0;
            long CurrentOffset = -1;
            // A null FilePath passes this test, FileInfo then throws inside the try, and the error
            // is logged before false is returned.
            if (FilePath != String.Empty)
            {
                try
                {
                    FInfo = new FileInfo(FilePath);
                    // ReadIndexRecords and IsValidIndexNumber move this same stream's position and
                    // put it back when they finish reading.
                    WabFile = new BinaryReader(File.Open(FilePath, FileMode.Open));

                    // The loop ends at end of file or as soon as a hit lies past offset 2212, so
                    // only hits at or before that offset are tried.
                    while ((WabFile.BaseStream.Position < FInfo.Length)
                            && (f_offset <= 2212))
                    {
                        Buffer = WabFile.ReadBytes(256);
                        if (Buffer.Length == 0)
                            break;
                        // Turns the block into an uppercase hex string with two characters per
                        // byte. The pattern is matched as text, so a match may start on an odd
                        // character and straddle two bytes.
                        string StrBuffer = BitConverter.ToString(Buffer).Replace("-", "");
                        index = StrBuffer.IndexOf(Pattern);

                        while (index != -1)
                        {

                            // Converts the hex-character index to a file offset: the block start
                            // plus index/2, rounded up for odd indexes. For a block read from 512,
                            // index 10 gives 517 and index 11 gives 518.
                            f_offset = (WabFile.BaseStream.Position - Buffer.Length) + ((index % 2 == 0) ? index / 2 : ((index / 2) + 1));
                            //checking if f_offset is within Index Section of File 
                            if (f_offset > 2212)
                                break;
                            if (f_offset <= 2212)
                            {
                                // BytesDeleted is the distance from the hit to 2212, and
                                // ReadIndexRecords subtracts it from every stored data offset. A
                                // hit at 2200 gives 12, so a stored offset of 5000 is used as
                                // 4988.
                                BytesDeleted = (2212 - f_offset);
                                CurrentOffset = WabFile.BaseStream.Position;

                                if (ReadIndexRecords(WabFile, f_offset, BytesDeleted))
                                {
                                    Found = true;
                                    WabFile.BaseStream.Position = CurrentOffset;
                                    break;
                                }
                            }
                            // When this hit yields no valid pairs, later matches in the same block
                            // are tried.
                            index = StrBuffer.IndexOf(Pattern, index + 1);
                        }//END While
                        if (Found)
                            break;
                        if (WabFile.BaseStream.Position < FInfo.Length)
                        {
                            // Steps back three bytes so that a pattern split across two 256-byte
                            // blocks still appears whole in the next block. This happens whenever
                            // the read has not reached the end of the file.
                            WabFile.BaseStream.Seek(-3, SeekOrigin.Current);
                        }
                    }//END While
                }
                catch (Exception ex)
                {
                    // Errors are logged rather than rethrown, and ScanWABFile then sees false.
                    m_objLogFile.Fatal("PatternScan: Error while Scaning pattern(02000000) in WABFile : " + ex.Message);
                }
                finally
                {
                    if (WabFile != null)
                        WabFile.Close();
                }
            }
            return Found;
        }
        /// <summary>
        /// Reads RecordId,DataOffset pairs from the Offset specified(after verifying data)
        /// Stores in a HashTable of Indexes
        /// </summary>
        /// <param name="WabFile">curent file handle</param>
        /// <param name="f_offset">Offset From where to Read Index</param>
        /// <param name="BytesDeleted">No of Bytes Scanned</param>
        /// <returns></returns>
        private bool ReadIndexRecords(BinaryReader WabFile, long f_offset, long BytesDeleted)
        {
            FileInfo FInfo = null;
            bool read = false;
            int i = 0;
            long CurrentOffset = 0;
            try
            {
                FInfo = new FileInfo(FilePath);
                // The caller's position is saved here and restored on the normal exit and on the
                // invalid-pair exit, so PatternScan's block loop continues from where it was.
                CurrentOffset = WabFile.BaseStream.Position;
                WabFile.BaseStream.Seek(f_offset, SeekOrigin.Begin);
                // Pairs are read back to back until one fails validation, so only an unbroken run
                // of pairs starting at f_offset is taken.
                while (WabFile.BaseStream.Position < FInfo.Length)
                {
                    int RecordId = WabFile.ReadInt32();
                    // A negative offset after the shift ends the list, and so does a data header
                    // whose id does not match.
                    int DataOffset = WabFile.ReadInt32() - Convert.ToInt32(BytesDeleted);
                    if ((DataOffset < 0) || !IsValidIndexNumber(WabFile, RecordId, DataOffset))
                    {
                        WabFile.BaseStream.Position = CurrentOffset;
                        break;
                    }
                    read = true;
                    // NoOfContacts and IndexCount hold the number of valid pairs read so far.
                    this.NoOfContacts = IndexCount = ++i;
                    // A repeated record id still counts toward NoOfContacts but keeps its first
                    // offset, so the map can hold fewer entries than that count.
                    if (!RecID_OffsetMap.ContainsKey(RecordId))
                    {
                        RecID_OffsetMap.Add(RecordId, DataOffset);
                    }
                }//end while
                WabFile.BaseStream.Position = CurrentOffset;
            }
            catch (Exception Ex)
            {
                // The exception is logged rather than rethrown; pairs added before it stay in the
                // map, and read is still returned.
                m_objLogFile.Fatal("ReadIndexRecords: Error while reading records : " + Ex.Message);
            }
            return read;
        }
        /// <summary>
        /// Checks wether record is valid or not 
        /// </summary>
        /// <param name="WABFile"></param>
        /// <param name="RecordId"></param>
        /// <param name="DataOffset"></param>
        /// <returns></returns>
        private bool IsValidIndexNumber(BinaryReader WABFile, int RecordId, int DataOffset)
        {
            long CurrentOffset = 0;
            FileInfo FInfo = null;
            try
            {
                FInfo = new FileInfo(FilePath);
                // Both outcomes of the comparison restore this position, which lies just after the
                // pair being checked, so ReadIndexRecords can go on to read the next pair.
                CurrentOffset = WABFile.BaseStream.Position;
                // The data header's third int is compared with the record id.
                WABFile.BaseStream.Seek(DataOffset + 8, SeekOrigin.Begin);
                // A FileStream may seek past its end, so the length is checked before reading, and
                // a header starting past the end counts as invalid.
                if (WABFile.BaseStream.Position < FInfo.Length)
                {
                    if (WABFile.ReadInt32().Equals(RecordId))
                    {
                        WABFile.BaseStream.Position = CurrentOffset;
                        return true;
                    }
                    WABFile.BaseStream.Position = CurrentOffset;
                    return false;
                }
            }
            catch (Exception Ex)
            {
                WABFile.BaseStream.Position = CurrentOffset;
                m_objLogFile.Fatal("IsValidIndexNumber: Error while checking index no present at offset : " + Ex.Message);
            }
            return false;//if file length is exceeded or an exception occurred
        }
        #endregion [ File related Methods ]




        #region [ Contact related Methods ]

        /// <summary>
        /// Reads DataArray section data,Calls method which gives actual values
        /// </summary>
        /// <param name="RecId">Recordid of the contact ,required to assigns a Hashcode
        /// </param>
        /// <param name="Offset">Offset at which to read the record</param>
        private void ReadDataArraySection(int RecId, int Offset)
        {
            // The rows are created here but added only at the end, so any early return drops the
            // contact from both tables.
            System.Data.DataRow newRow = m_dtabContacts.NewRow();
            System.Data.DataRow newRowGrid = m_dtabContactsForGrid.NewRow();
            int RefType, NoOfArrayItems;
            using BinaryReader WABFile = new BinaryReader(new FileStream(FilePath, FileMode.Open));
            WABFile.BaseStream.Seek(Offset, SeekOrigin.Begin);
            WABContact Contact = new WABContact();

            // The record header is eight 32-bit ints. Only RefType and NoOfArrayItems are kept;
            // the others are read only to move past them.
            WABFile.ReadInt32();//NoOfArrayType
            RefType = WABFile.ReadInt32();//RefType
            WABFile.ReadInt32();//ValueSize
            NoOfArrayItems = WABFile.ReadInt32();
            WABFile.ReadInt32();//PersistDataOffset
            WABFile.ReadInt32();//PersistDataCount
            WABFile.ReadInt32();//PersistArrayCount
            WABFile.ReadInt32();//CbEntryIDSize
            //Read Offsets

            if (NoOfArrayItems < 0 || !FitsInStream(WABFile.BaseStream, (long)NoOfArrayItems * 4))
            {
                WABFile.Close();
                return;
            }

            // The item count was checked above against the bytes left before this array is sized.
            // One 32-bit length per item follows the header.
            int[] PrecedingLengthArray = new int[NoOfArrayItems];

            for (int i = 0; i < NoOfArrayItems; i++)
            {
                PrecedingLengthArray[i] = WABFile.ReadInt32();
            }

            if (RefType == 2 || RefType == 3) //unknown reference types "Error" and "No Data".
            {
                WABFile.Close();
                return;
            }

            //we have different set of tags for UserAccouont(Main Identity Contacts) and
            //IncomingAccount (External Contacts) but PropTags are same

            //Reading line by line
            for (int i = 0; i < NoOfArrayItems; i++)
            {
                // Each item starts with a 16-bit type and a 16-bit tag, followed by a 32-bit byte
                // count. Types with bit 0x1000 set carry an extra 32-bit element count before the
                // byte count.
                ushort Proptype = WABFile.ReadUInt16(); //offset
                // Only the tags in the switch below are stored; other tags are decoded and then
                // discarded, and a tag that repeats within one record overwrites its earlier
                // value.
                ushort PropTag = WABFile.ReadUInt16(); //PropTag

                //geeting values on the bases of Persist Value / non persist value
                //if persist value skip required no of bytes
                string strValue = "";
                // Type 4127 (0x101F) has this bit set, so its element count goes to
                // GetReferenceTypeValue as ArrayElementCount; type 31 (0x1F) does not, and passes
                // 0.
                if ((Proptype & 0x1000) == 0x1000) //persist (multi value) type
                {
                    uint ulngPersistID = WABFile.ReadUInt32();
                    uint ulngByteCnt = WABFile.ReadUInt32();
                    // A byte count larger than what remains in the file ends decoding of this
                    // record without adding it.
                    if (!FitsInStream(WABFile.BaseStream, ulngByteCnt))
                    {
                        WABFile.Close();
                        return;
                    }
                    byte[] ByteArray = WABFile.ReadBytes(Convert.ToInt32(ulngByteCnt));
                    strValue = GetReferenceTypeValue(Proptype, ByteArray, Convert.ToInt32(ulngPersistID));

                }
                else
                {
                    uint ulngByteCnt = WABFile.ReadUInt32();
                    if (!FitsInStream(WABFile.BaseStream, ulngByteCnt))
                    {
                        WABFile.Close();
                        return;
                    }
                    byte[] ByteArray = WABFile.ReadBytes(Convert.ToInt32(ulngByteCnt));
                    strValue = GetReferenceTypeValue(Proptype, ByteArray, 0);
                }

                //Getting Correct Proptag and asssign value to corrct contact
                switch (PropTag)
                {
                    //Home Address

                    case 14937: //PR_WAB_HOME_CITY
                        newRow["Home City"] = strValue;
                        break;
                    case 14938: //PR_WAB_HOME_COUNTRY
                        newRow["Home Country/Region"] = strValue;
                        break;
                    case 14939: //PR_WAB_HOME_POSTALCODE
                        newRow["Home Postal Code"] = strValue;
                        break;
                    case 14857: //PR_WAB_HOME_PHONE
                        newRow["Home Phone"] = strValue;
                        break;
                    case 14876: //PR_WAB_MOBILE_PHONE
                        newRow["Mobile Phone"] = strValue;
                        break;
                    case 14940: //PR_WAB_HOME_STATE
                        newRow["Home State"] = strValue;
                        break;
                    case 14885: //PR_WAB_HOME_FAX
                        newRow["Home Fax"] = strValue;
                        break;
                    case 14941: //PR_WAB_HOME_ADDRESS
                        newRow["Home Street"] = strValue;
                        break;

                    //Business Info

                    case 14870: //PR_WAB_CMPNAME
                        newRow["Company"] = strValue;
                        break;
                    case 14871: //PR_WAB_JOB_TITLE
                        newRow["Job Title"] = strValue;
                        break;
                    case 14872: //PR_WAB_DEPARTMENT
                        newRow["Department"] = strValue;
                        break;
                    case 14873: //PR_WAB_OFFICE_LOCATION
                        newRow["Office Location"] = strValue;
                        break;
                    case 14881: //PR_WAB_PAGER
                        newRow["Pager"] = strValue;
                        break;
                    case 32778: //WAB_Business_IP_Phone
                        newRow["Business_IP_Phone"] = strValue;
                        break;
                    case 14886: //PR_WAB_BUSSINESS2_COUNTRY
                        newRow["Business Country/Region"] = strValue;
                        break;
                    case 14888: //PR_WAB_BUSSINESS2_STATE
                        newRow["Business State"] = strValue;
                        break;
                    case 14890: //PR_WAB_BUSSINESS2_POSTAL_CODE
                        newRow["Business Postal Code"] = strValue;
                        break;
                    case 14887: //PR_WAB_BUSSINESS2_CITY
                        newRow["Business City"] = strValue;
                        break;
                    case 14889: //PR_WAB_BUSSINESS2_ADDRESS
                        newRow["Business Street"] = strValue;
                        break;
                    case 14884: //PR_WAB_BUSSINESS2_FAX
                        newRow["Business Fax"] = strValue;
                        break;
                    case 14856: //PR_WAB_BUSSINESS2_PHONE
                        newRow["Business Phone"] = strValue;
                        break;
                    case 14920: //PR_WAB_SPOUSE
                        newRow["Spouse"] = strValue;
                        break;
                    case 14936: //PR_WAB_USER_CERTIFICATE
                        newRow["Children"] = strValue;
                        break;
                    //Personal Details

                    case 12289: //PR_WAB_DISPLAY_NAME
                        // The grid copy drops the trailing '\0' characters that decoded strings
                        // can end with, while the full table keeps the value as decoded.
                        newRow["Name"] = strValue;
                        newRowGrid["Name"] = strValue.TrimEnd(new char[] { '\0' });
                        // A record with this display name is added to neither table, because the
                        // return comes before both Rows.Add calls.
                        if (strValue.TrimEnd(new char[] { '\0' }) == "Main Identity's Contacts")
                        {
                            WABFile.Close();
                            return;
                        }
                        break;
                    case 14854: //PR_WAB_FNAME
                        newRow["First Name"] = strValue;
                        newRowGrid["First Name"] = strValue.TrimEnd(new char[] { '\0' });
                        break;
                    case 14916: //PR_WAB_MNAME
                        newRow["Middle Name"] = strValue;
                        newRowGrid["Middle Name"] = strValue.TrimEnd(new char[] { '\0' });
                        break;
                    case 14865: //PR_WAB_LNAME
                        newRow["Last Name"] = strValue;
                        newRowGrid["Last Name"] = strValue.TrimEnd(new char[] { '\0' });
                        break;
                    case 14917: //PR_WAB_TITLE
                        newRow["Title"] = strValue;
                        newRowGrid["Title"] = strValue.TrimEnd(new char[] { '\0' });
                        break;
                    case 14928: //PR_WAB_PER_PAGE
                        newRow["Personal Web Page"] = strValue;
                        break;
                    case 14929: //PR_WAB_BUSS_PAGE
                        newRow["Business Web Page"] = strValue;
                        break;
                    case 14927: //PR_WAB_NICKNAME
                        newRow["Nickname"] = strValue;
                        newRowGrid["Nickname"] = strValue.TrimEnd(new char[] { '\0' });
                        break;
                    case 12292: //PR_WAB_NOTE
                        newRow["Notes"] = strValue;
                        break;
                    case 12290: //PR_WAB_SENDMETHOD
                        newRow["SendMethod"] = strValue;
                        break;
                    case 12291: //PR_WAB_EMAIL_ADDRESS
                        newRow["E-mail Address"] = strValue;
                        newRowGrid["E-mail Address"] = strValue.TrimEnd(new char[] { '\0' });
                        break;
                    case 14913: //PR_WAB_ANNIVERSARY
                        newRow["Anniversary"] = strValue;
                        break;
                    case 14914: //PR_WAB_BIRTHDAY
                        newRow["Birthday"] = strValue;
                        break;
                    case 14925: //PR_WAB_GENDER
                        newRow["Gender"] = strValue;
                        break;

                    case 14934: //PR_WAB_EMAIL_ADDRESSES
                        newRow["Alternate Emails"] = strValue;
                        break;
                }//end of switch gettin two tags

            }//end of for

            // Both tables receive their rows together, which keeps row positions matched between
            // them.
            m_dtabContacts.Rows.Add(newRow);
            m_dtabContactsForGrid.Rows.Add(newRowGrid);
            WABFile.Close();
        }
        /// <summary>
        /// Gets the actual value of Proptag depending upon it's RefType
        /// </summary>
        /// <param name="RefType">Reftype of PropTag</param>
        /// <param name="data">byte data of the Tag</param>
        /// <param name="ArrayElementCount">Count fo the element if array type value is to be assigned</param>
        /// <returns></returns>
        private string GetReferenceTypeValue(int RefType, byte[] data, int ArrayElementCount)
        {
            //Concerned with size and not with bits
            switch (RefType)
            {
                // Fixed-size types are read from offset 0. BitConverter throws if data is shorter
                // than the type, and that exception goes up to the catch in ScanWABFile.
                case 2:
                    return BitConverter.ToInt16(data, 0).ToString();
                case 3:
                    return BitConverter.ToInt32(data, 0).ToString();
                case 4:
                    return BitConverter.ToSingle(data, 0).ToString();
                case 5:
                    return BitConverter.ToDouble(data, 0).ToString();
                case 6:
                    return BitConverter.ToInt64(data, 0).ToString();
                case 64:
                case 7:
                    // Types 7 and 64 are both read as FILETIME values and shown in local time, in
                    // the current culture's format.
                    return DateTime.FromFileTime(BitConverter.ToInt64(data, 0)).ToString();
                case 10:
                    return BitConverter.ToInt32(data, 0).ToString();
                case 11:
                    // Only the first byte decides the result, and an empty array throws.
                    if (data[0] == 0)
                        return "false";
                    else
                        return "true";
                case 13:
                    return "(int)ReferenceType.Type Embedded"; //int
                case 20:
                    return BitConverter.ToUInt64(data, 0).ToString();
                case 30:
                    // The text is returned as decoded, including any terminating '\0' characters;
                    // this is why the grid copies trim them.
                    return Encoding.ASCII.GetString(data);
                case 31:
                    return Encoding.Unicode.GetString(data);
                case 72:
                    // The Guid constructor needs exactly 16 bytes and throws otherwise.
                    return new Guid(data).ToString();

                case 258:
                    //For persist only
                    //do not know constant value, Must not occur in our case
                    return "Binary"; //binary
                // Array types other than 4126 and 4127 return only a type label, not their
                // contents.
                case 4098:
                    return "ArrayInt16"; //array of 16bit values
                case 4099:
                    return "ArrayInt32"; //array of 32bit values
                case 4100:
                    return "ArrayFloatSingle"; //array of Single precision floats
                case 4101:
                    return "ArrayFloatDouble"; //array of Double precision floats
                case 4102:
                    return "ArrayFloatInt64"; //array of 64 bit floats?
                case 4103:
                    return "ArrayTimeApp"; //array of Filestamps
                case 4106:
                    return "ArrayInt32Error"; //array of 32bit errors (int)
                case 4107:
                    return "ArrayBool"; //array of booleans
                case 4109:
                    return "ArrayEmbedded"; //array of embedded objects (int)
                case 4116:
                    return "ArrayUInt64"; //array of 64-bit ints
                case 4126:
                    //Emails
                    MemoryStream strm = new MemoryStream(data);
                    BinaryReader rd = new BinaryReader(strm);
                    string s = "";
                    //Don't no what to do with Array Element Cound normally it's 1,So always true
                    for (int i = 0; i < ArrayElementCount; i++)
                    {
                        int cnt = rd.ReadInt32();
                        // A negative length, or one longer than the remaining data, stops the loop
                        // and returns what was joined so far, which may end in a comma. If fewer
                        // than four bytes are left for a length, ReadInt32 throws.
                        if (!FitsInStream(strm, cnt))
                            break;
                        byte[] ByteArray = rd.ReadBytes(cnt);
                        s = s + Encoding.ASCII.GetString(ByteArray);
                        if (i != ArrayElementCount - 1)
                            s += ",";
                    }
                    rd.Close();
                    strm.Close();
                    return (s);
                case 4127:
                    //first name & their spouse
                    MemoryStream str = new MemoryStream(data);
                    BinaryReader rd1 = new BinaryReader(str);
                    string s1 = "";
                    for (int i = 0; i < ArrayElementCount; i++)
                    {
                        int Count = rd1.ReadInt32();
                        if (!FitsInStream(str, Count))
                            break;
                        byte[] Buffer1 = rd1.ReadBytes(Count);
                        s1 = s1 + Encoding.Unicode.GetString(Buffer1);
                        if (i != ArrayElementCount - 1)
                            s1 += ";";
                    }
                    rd1.Close();
                    str.Close();
                    return (s1);
                case 4160:
                    return "ArrayTimeSys"; //array of Systime structures
                case 4168:
                    return "ArrayGUID"; //array of OLE GUIDs
                case 4354:
                    return "ArrayBinary"; //array of binary (counted byte arrays)
            }
            // Any type not listed above yields this label instead of a value.
            return "UnknownReferenceType";
        }

        /// <summary>
        /// Checks that the given number of bytes is left in the stream
        /// </summary>
        private static bool FitsInStream(Stream p_Stream, long p_lCount)
        {
            // Negative counts are rejected. With Length 100 and Position 90, a count of 10 fits
            // and a count of 11 does not.
            return p_lCount >= 0 && p_lCount <= p_Stream.Length - p_Stream.Position;
        }

        /// <summary>
        /// Escapes a value for use inside a LIKE pattern of a DataTable filter
        /// </summary>
        /// <param name="p_strValue">value to be escaped</param>
        /// <returns>escaped value</returns>
        private static string EscapeLikeValue(string p_strValue)
        {
            StringBuilder sbEscaped = new StringBuilder(p_strValue.Length);
            foreach (char ch in p_strValue)
            {
                // Wrapping '[', ']', '*' and '%' in brackets makes the LIKE filter match them
                // literally, and doubling the quote keeps it inside the quoted string. For
                // example, 50%'s becomes 50[%]''s.
                if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                    sbEscaped.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sbEscaped.Append("''");
                else
                    sbEscaped.Append(ch);
            }
            return sbEscaped.ToString();
        }

        /// <summary>
        /// Returns the grid contacts matching the initial letters filter or the all field filter
        /// </summary>
        /// <returns>filtered contacts, null on error</returns>
        public DataTable FilterContacts(string p_strFirstNameFilter, string p_strAllFieldFilter)
        {
            string strFilter = string.Empty;
            bool FilterBuilt = false;
            DataTable dtFiltered = new DataTable();

            // The all-field search is used only when no letters are given; '#ALL#' in it means no
            // filter and is handled further down.
            if ((p_strFirstNameFilter == null) || (p_strFirstNameFilter == string.Empty))
            {
                if ((p_strAllFieldFilter != null) && (p_strAllFieldFilter != string.Empty) && (p_strAllFieldFilter != "#ALL#"))
                {
                    string strValue = EscapeLikeValue(p_strAllFieldFilter);
                    // Each of the seven grid columns is tested for the value anywhere inside it,
                    // and the tests are joined with OR, so ann matches a row whose Nickname or
                    // E-mail Address contains it.
                    strFilter = "[First Name] LIKE '%" + strValue + "%' OR ";
                    strFilter = strFilter + "[Middle Name] LIKE '%" + strValue + "%' OR ";
                    strFilter = strFilter + "[Last Name] LIKE '%" + strValue + "%' OR ";
                    strFilter = strFilter + "[Title] LIKE '%" + strValue + "%' OR ";
                    strFilter = strFilter + "[Name] LIKE '%" + strValue + "%' OR ";
                    strFilter = strFilter + "[Nickname] LIKE '%" + strValue + "%' OR ";
                    strFilter = strFilter + "[E-mail Address] LIKE '%" + strValue + "%'";
                    FilterBuilt = true;
                }  
            }

            if (!FilterBuilt && (p_strFirstNameFilter != null) && (p_strFirstNameFilter != string.Empty))
            {
                // The letters apply whenever they are given, and the search term is then ignored.
                if (p_strFirstNameFilter != "#ALL#")
                {
                    char[] c = p_strFirstNameFilter.ToCharArray();
                    for (int i = 0; i < c.Length; i++)
                    {//FIRST_NAME LIKE 'j%'
                        // Builds one prefix test on Name per letter; the letters jk give [Name]
                        // LIKE 'j%' OR [Name] LIKE 'k%'.
                        strFilter = strFilter + "[Name] LIKE '" + EscapeLikeValue(c[i].ToString()) + "%'";
                        if (i < c.Length - 1)
                            strFilter = strFilter + " OR ";
                    }
                    FilterBuilt = true;
                }
            }

            // When no filter was built, '#ALL#' in either argument returns every row; otherwise
            // the result is an empty table with no columns.
            if (!FilterBuilt)
            {
                if ((p_strFirstNameFilter == "#ALL#") || (p_strAllFieldFilter == "#ALL#"))
                {
                    strFilter = "";
                }
                else
                {
                    return dtFiltered;
                }
            }

            try
            {
                dtFiltered = new DataTable();                       
                if (m_dtabContacts != null)
                {
                    // The clone has the grid table's columns but none of its rows; matching rows
                    // are then imported one by one.
                    dtFiltered = m_dtabContactsForGrid.Clone();
                }     
                dtFiltered.Rows.Clear();
                if (m_dtabContactsForGrid != null)
                {
                    if ((m_dtabContactsForGrid != null)
                        && (m_dtabContactsForGrid.Rows != null))
                    {
                        // An empty filter string selects every row, and the results are sorted by
                        // Name in ascending order before they are imported.
                        DataRow[] dr = m_dtabContactsForGrid.Select(strFilter, "[Name] ASC");
                        foreach (DataRow rowData in dr)
                        {
                            dtFiltered.ImportRow(rowData);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // A filter that Select cannot parse throws; the error is logged and null is
                // returned, so callers must handle null as well as an empty table.
                m_objLogFile.Fatal("GetContacts: Exception getting contacts for filter:" + strFilter + "; Exception : " + Ex.Message);
                dtFiltered = null;
            }
            return dtFiltered;
        }

        #endregion [ Contact related Methods ]
    }
}
