/*
 * Plain data holder for one contact, with every value kept as a string: names, e-mail, home and
 * business address and phone details, family details, dates and notes. It has no behaviour.
 * Callers read and write the public fields directly, and the constructor starts every field as an
 * empty string rather than null.
 */
using System.Windows.Forms;
namespace PrinoVex.Recovery.WABSpace
{
    class WABContact
    {
        public string FirstName;
        public string MiddleName;
        public string LastName;
        public string Title;
        public string DisplayName;
        public string NickName;
        public string EmailAddress;
        /// <summary>
        /// Home_ fields hold the home address, phone and web details as free text; nothing here
        /// checks their format.
        /// </summary>
        public string Home_StreetAddress;
        public string Home_City;
        public string Home_State_Province;
        public string Home_ZipCode;
        public string Home_Country_Region;
        public string Home_Phone;
        public string Home_Fax;
        public string Home_Mobile;
        public string Home_WebPage;
        /// <summary>
        /// Business_ fields mirror the home group for the workplace, and add company, job title,
        /// department and office.
        /// </summary>
        public string Business_Company;
        public string Business_StreetAdd;
        public string Business_City;
        public string Business_ZipCode;
        public string Business_Country_Region;
        public string Business_State_Province;
        public string Business_JobTitle;
        public string Business_Department;
        public string Business_Office;
        public string Business_URL;
        public string Business_Pager;
        public string Business_IP_Phone;
        public string Business_IP_Fax;
        public string Business_Phone;
        public string Spouse;
        public string Children;
        public string Gender;
        /// <summary>
        /// Birthday and Anniversary are plain strings, not dates, so no parsing or validation
        /// happens in this class.
        /// </summary>
        public string Birthday;
        public string Anniversary;
        public string Notes;
        public string SendMethod;
        public string Servers_Addresses;

        /// <summary>
        /// Because every field is set to an empty string, a new contact can be read, concatenated
        /// or checked with Length without a null check, until a caller assigns null.
        /// </summary>
        public WABContact()
        {
            FirstName = "";
            MiddleName = "";
            LastName = "";
            Title = "";
            DisplayName = "";
            NickName = "";
            EmailAddress = "";
            Home_StreetAddress = "";
            Home_City = "";
            Home_State_Province = "";
            Home_ZipCode = "";
            Home_Country_Region = "";
            Home_Phone = "";
            Home_Fax = "";
            Home_Mobile = "";
            Home_WebPage = "";
            Business_Company = "";
            Business_StreetAdd = "";
            Business_City = "";
            Business_ZipCode = "";
            Business_Country_Region = "";
            Business_State_Province = "";
            Business_JobTitle = "";
            Business_Department = "";
            Business_Office = "";
            Business_URL = "";
            Business_Pager = "";
            Business_IP_Phone = "";
            Business_IP_Fax = "";
            Business_Phone = "";
            Spouse = "";
            Children = "";
            Gender = "";
            Birthday = "";
            Anniversary = "";
            Notes = "";
            SendMethod = "";
            Servers_Addresses = "";
        }
    }
}
