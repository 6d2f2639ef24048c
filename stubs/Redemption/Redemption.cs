// Stand-in for Outlook Redemption, which needs Outlook's MAPI and which no registry serves; writing
// the PST format would outgrow every caller. It holds only the members that WABExporter calls:
// LogonPstStore creates the file at the path, and each saved item is appended to it as
// "Name: value" lines, with a blank line after each item, so that a PST export can be read back.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;

namespace Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderContacts = 10
    }

    public enum rdoItemType
    {
        olContactItem = 2
    }

    public enum rdoGender
    {
        olUnspecified = 0,
        olFemale = 1,
        olMale = 2
    }

    /// <summary>
    /// A session that logs on to one store file.
    /// </summary>
    public class RDOSession
    {
        private bool m_bLoggedOn;

        /// <summary>
        /// Creates (or empties) the store file at the path and logs on to it.
        /// </summary>
        public RDOPstStore LogonPstStore(string p_strPath, int p_iFormat, string p_strDisplayName, object p_objPassword, object p_objEncryption)
        {
            File.Create(p_strPath).Close();
            m_bLoggedOn = true;
            return new RDOPstStore(p_strPath);
        }

        public bool LoggedOn
        {
            get { return m_bLoggedOn; }
        }

        public void Logoff()
        {
            m_bLoggedOn = false;
        }
    }

    public class RDOSessionClass : RDOSession
    {
    }

    /// <summary>
    /// The store; every default folder saves its items into the store's file.
    /// </summary>
    public class RDOPstStore
    {
        private string m_strPath;

        internal RDOPstStore(string p_strPath)
        {
            m_strPath = p_strPath;
        }

        /// <summary>
        /// The stand-in's file has no folder tree to check.
        /// </summary>
        public void ValidateIPMTree()
        {
        }

        public RDOFolder GetDefaultFolder(rdoDefaultFolders p_enFolder)
        {
            return new RDOFolder(m_strPath);
        }
    }

    public class RDOFolder
    {
        public readonly RDOItems Items;

        internal RDOFolder(string p_strPath)
        {
            Items = new RDOItems(p_strPath);
        }
    }

    public class RDOItems
    {
        private string m_strPath;

        internal RDOItems(string p_strPath)
        {
            m_strPath = p_strPath;
        }

        /// <summary>
        /// Creates a new, unsaved contact item of the folder.
        /// </summary>
        public object Add(rdoItemType p_enType)
        {
            return new RDOContactItem(m_strPath);
        }
    }

    /// <summary>
    /// A contact item: each property set is kept, in the order first set, until Save; a property
    /// set again keeps its last value.
    /// </summary>
    public class RDOContactItem
    {
        private string m_strPath;
        private OrderedDictionary m_hshProperties = new OrderedDictionary();

        internal RDOContactItem(string p_strPath)
        {
            m_strPath = p_strPath;
        }

        public string FirstName { set { SetProperty(value); } }
        public string MiddleName { set { SetProperty(value); } }
        public string LastName { set { SetProperty(value); } }
        public string Title { set { SetProperty(value); } }
        public string Initials { set { SetProperty(value); } }
        public string FullName { set { SetProperty(value); } }
        public string NickName { set { SetProperty(value); } }
        public string Email1Address { set { SetProperty(value); } }
        public string Email2Address { set { SetProperty(value); } }
        public string Email3Address { set { SetProperty(value); } }
        public string HomeAddressStreet { set { SetProperty(value); } }
        public string HomeAddressCity { set { SetProperty(value); } }
        public string HomeAddressState { set { SetProperty(value); } }
        public string HomeAddressPostalCode { set { SetProperty(value); } }
        public string HomeAddressCountry { set { SetProperty(value); } }
        public string HomeTelephoneNumber { set { SetProperty(value); } }
        public string HomeFaxNumber { set { SetProperty(value); } }
        public string MobileTelephoneNumber { set { SetProperty(value); } }
        public string PersonalHomePage { set { SetProperty(value); } }
        public string CompanyName { set { SetProperty(value); } }
        public string BusinessAddressStreet { set { SetProperty(value); } }
        public string BusinessAddressCity { set { SetProperty(value); } }
        public string BusinessAddressPostalCode { set { SetProperty(value); } }
        public string BusinessAddressCountry { set { SetProperty(value); } }
        public string BusinessAddressState { set { SetProperty(value); } }
        public string JobTitle { set { SetProperty(value); } }
        public string Department { set { SetProperty(value); } }
        public string OfficeLocation { set { SetProperty(value); } }
        public string BusinessHomePage { set { SetProperty(value); } }
        public string PagerNumber { set { SetProperty(value); } }
        public string Business2TelephoneNumber { set { SetProperty(value); } }
        public string BusinessFaxNumber { set { SetProperty(value); } }
        public string BusinessTelephoneNumber { set { SetProperty(value); } }
        public string Spouse { set { SetProperty(value); } }
        public string Children { set { SetProperty(value); } }
        public string Body { set { SetProperty(value); } }
        public string NetMeetingServer { set { SetProperty(value); } }
        public rdoGender Gender { set { SetProperty(value.ToString()); } }
        public DateTime Birthday { set { SetProperty(value.ToString("yyyy-MM-dd")); } }
        public DateTime Anniversary { set { SetProperty(value.ToString("yyyy-MM-dd")); } }
        public bool Sent { set { SetProperty(value.ToString()); } }

        /// <summary>
        /// Appends the item's properties to the store's file as "Name: value" lines, followed by a
        /// blank line.
        /// </summary>
        public void Save()
        {
            string strItem = "";
            foreach (DictionaryEntry objProperty in m_hshProperties)
            {
                strItem += objProperty.Key + ": " + objProperty.Value + Environment.NewLine;
            }
            File.AppendAllText(m_strPath, strItem + Environment.NewLine);
        }

        /// <summary>
        /// Keeps the value of the property; a text value ends at its first NUL, as MAPI text does.
        /// </summary>
        private void SetProperty(string p_strValue, [CallerMemberName] string p_strName = "")
        {
            int iEnd = p_strValue.IndexOf('\0');
            m_hshProperties[p_strName] = (iEnd < 0) ? p_strValue : p_strValue.Substring(0, iEnd);
        }
    }
}
