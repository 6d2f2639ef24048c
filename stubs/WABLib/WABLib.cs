// Stand-in for the WABLib COM component (wjwabClass), which no registry serves. A small working
// replacement with only the members that WABExporter calls: it writes the contacts to a .wab file
// in the layout that WABScanner reads, so that the program recovers its own saved files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WABLib
{
    /// <summary>
    /// Writes contacts to a .wab file: Open, then CreateNew and SetValue for each contact, then Close.
    /// </summary>
    public class wjwabClass
    {
        /// <summary>
        /// Offset of the index of (record id, data offset) pairs; the first record id is 2.
        /// </summary>
        private const int INDEX_OFFSET = 2212;
        private const int FIRST_RECORD_ID = 2;
        private const ushort PT_SHORT = 0x0002;
        private const ushort PT_UNICODE = 0x001F;
        private const ushort PT_SYSTIME = 0x0040;
        private const ushort PT_MV_UNICODE = 0x101F;

        /// <summary>
        /// The 16-byte signature at the start of a .wab file.
        /// </summary>
        private static readonly byte[] SIGNATURE = { 0x9C, 0xCB, 0xCB, 0x8D, 0x13, 0x75, 0xD2, 0x11, 0x91, 0x58, 0x00, 0xC0, 0x4F, 0x79, 0x56, 0xA4 };

        /// <summary>
        /// MAPI property tag of each name that SetValue takes.
        /// </summary>
        private static readonly Dictionary<string, ushort> s_hshPropTags = new Dictionary<string, ushort>
        {
            { "DisplayName", 0x3001 }, { "EmailAddress", 0x3003 }, { "Comment", 0x3004 },
            { "FirstName", 0x3A06 }, { "MiddleName", 0x3A44 }, { "Surname", 0x3A11 },
            { "Initial", 0x3A0A }, { "NickName", 0x3A4F }, { "Spouse", 0x3A48 },
            { "Childrens", 0x3A58 }, { "Gender", 0x3A4D }, { "Birthday", 0x3A42 },
            { "Anniversary", 0x3A41 }, { "HomeAddress", 0x3A5D }, { "HomeCity", 0x3A59 },
            { "HomeState", 0x3A5C }, { "HomePostal", 0x3A5B }, { "HomeCountry", 0x3A5A },
            { "HomePhone", 0x3A09 }, { "HomeFax", 0x3A25 }, { "CellPhone", 0x3A1C },
            { "PersonalPage", 0x3A50 }, { "CompanyName", 0x3A16 }, { "BusinessAddress", 0x3A29 },
            { "BusinessCity", 0x3A27 }, { "BusinessPostal", 0x3A2A }, { "BusinessCountry", 0x3A26 },
            { "BusinessState", 0x3A28 }, { "JobTitle", 0x3A17 }, { "Department", 0x3A18 },
            { "OfficeLocation", 0x3A19 }, { "CompanyURL", 0x3A51 }, { "Pager", 0x3A21 },
            { "BusinessFax", 0x3A24 }, { "BusinessPhone", 0x3A08 }
        };

        private FileStream m_objFile;
        private List<Dictionary<ushort, byte[]>> m_lstContacts = new List<Dictionary<ushort, byte[]>>();
        private Dictionary<ushort, byte[]> m_hshCurrentContact;

        /// <summary>
        /// Creates the file at the path, replacing one that is there.
        /// </summary>
        /// <returns>1 when the file was created, 0 when it can't be</returns>
        public int Open(string p_strPath)
        {
            try
            {
                m_objFile = new FileStream(p_strPath, FileMode.Create, FileAccess.Write);
            }
            catch (Exception)
            {
                return 0;
            }
            m_lstContacts.Clear();
            return 1;
        }

        /// <summary>
        /// Starts a new contact with the display name and e-mail address; SetValue then fills it.
        /// </summary>
        /// <returns>1 when the contact was added, 0 for an empty display name</returns>
        public int CreateNew(string p_strDisplayName, string p_strEmailAddress)
        {
            if (TextOf(p_strDisplayName).Length == 0)
            {
                return 0;
            }
            m_hshCurrentContact = new Dictionary<ushort, byte[]>();
            m_lstContacts.Add(m_hshCurrentContact);
            SetValue("DisplayName", p_strDisplayName);
            SetValue("EmailAddress", p_strEmailAddress);
            return 1;
        }

        /// <summary>
        /// Sets a property of the contact last created, in the MAPI type of that property: Gender
        /// as a short, Birthday and Anniversary as FILETIME, Childrens as a list of texts split on
        /// ';', the others as Unicode text. An empty value leaves the property unset.
        /// </summary>
        public void SetValue(string p_strPropertyName, string p_strValue)
        {
            ushort usTag = s_hshPropTags[p_strPropertyName];
            string strText = TextOf(p_strValue);
            if (strText.Length == 0)
            {
                return;
            }

            ushort usType = PT_UNICODE;
            int iCount = 0;
            byte[] arrData;
            switch (p_strPropertyName)
            {
                case "Gender":
                    usType = PT_SHORT;
                    arrData = BitConverter.GetBytes(short.Parse(strText));
                    break;

                case "Birthday":
                case "Anniversary":
                    usType = PT_SYSTIME;
                    arrData = BitConverter.GetBytes(DateTime.Parse(strText).ToFileTime());
                    break;

                case "Childrens":
                    usType = PT_MV_UNICODE;
                    string[] arrTexts = p_strValue.Split(';');
                    iCount = arrTexts.Length;
                    MemoryStream objList = new MemoryStream();
                    BinaryWriter objListWriter = new BinaryWriter(objList);
                    foreach (string strElement in arrTexts)
                    {
                        byte[] arrElement = UnicodeText(strElement);
                        objListWriter.Write(arrElement.Length);
                        objListWriter.Write(arrElement);
                    }
                    arrData = objList.ToArray();
                    break;

                default:
                    arrData = UnicodeText(strText);
                    break;
            }

            // Each property: ushort type, ushort tag, [uint element count for a list], uint byte
            // count, bytes.
            MemoryStream objProperty = new MemoryStream();
            BinaryWriter objWriter = new BinaryWriter(objProperty);
            objWriter.Write(usType);
            objWriter.Write(usTag);
            if ((usType & 0x1000) == 0x1000)
            {
                objWriter.Write((uint)iCount);
            }
            objWriter.Write((uint)arrData.Length);
            objWriter.Write(arrData);
            m_hshCurrentContact[usTag] = objProperty.ToArray();
        }

        /// <summary>
        /// Writes the signature, the index at 2212 (ended by an empty entry) and one record per
        /// contact, then closes the file.
        /// </summary>
        public void Close()
        {
            BinaryWriter objWriter = new BinaryWriter(m_objFile);
            objWriter.Write(SIGNATURE);
            objWriter.Write(new byte[INDEX_OFFSET - SIGNATURE.Length]);

            int iOffset = INDEX_OFFSET + 8 * (m_lstContacts.Count + 1);
            for (int i = 0; i < m_lstContacts.Count; i++)
            {
                objWriter.Write(FIRST_RECORD_ID + i);
                objWriter.Write(iOffset);
                iOffset += 8 * 4;
                foreach (byte[] arrProperty in m_lstContacts[i].Values)
                {
                    iOffset += 4 + arrProperty.Length;
                }
            }
            objWriter.Write(0L);

            for (int i = 0; i < m_lstContacts.Count; i++)
            {
                // Record header of 8 ints: the third is the record id and the fourth the number
                // of properties; the second, the record's type, is 1 (WABScanner skips 2 and 3).
                objWriter.Write(0);
                objWriter.Write(1);
                objWriter.Write(FIRST_RECORD_ID + i);
                objWriter.Write(m_lstContacts[i].Count);
                objWriter.Write(new byte[4 * 4]);
                foreach (byte[] arrProperty in m_lstContacts[i].Values)
                {
                    objWriter.Write(arrProperty.Length);
                }
                foreach (byte[] arrProperty in m_lstContacts[i].Values)
                {
                    objWriter.Write(arrProperty);
                }
            }
            objWriter.Close();
        }

        /// <summary>
        /// The text up to its first NUL, as MAPI text ends there.
        /// </summary>
        private static string TextOf(string p_strValue)
        {
            int iEnd = p_strValue.IndexOf('\0');
            return (iEnd < 0) ? p_strValue : p_strValue.Substring(0, iEnd);
        }

        /// <summary>
        /// The text up to its first NUL as NUL-terminated UTF-16.
        /// </summary>
        private static byte[] UnicodeText(string p_strValue)
        {
            return Encoding.Unicode.GetBytes(TextOf(p_strValue) + "\0");
        }
    }
}
