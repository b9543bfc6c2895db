/*
 * Maps a JSON callback payload that holds a completion flag and a list of contacts. Each contact
 * carries name fields, company and job details, and lists of addresses, emails and phone numbers.
 * Both classes create their lists in their constructors, so when a key is absent from the payload
 * the list is empty instead of null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkGetContactDataCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty("isover")]
        public bool IsOver { get; set; }
        [JsonProperty("addressList")]
        public List<XYSdkContactInfo> ContactList { get; private set; }

        public XYSdkGetContactDataCallbackInfo() : base()
        {
            ContactList = new List<XYSdkContactInfo>();
        }
    }

    public class XYSdkContactInfo
    {
        [JsonProperty("address")]
        public List<XYSdkAddressInfo> AddressInfoList { get; private set; }
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }
        [JsonProperty("dbId")]
        public long DbId { get; set; }
        [JsonProperty("emailList")]
        public List<XYSdkEmail> EmailList { get; set; }
        [JsonProperty("fname")]
        public string FName { get; set; }
        /// <summary>
        /// This key contains a space, and so does the matching lname key. The payload text must use
        /// the key exactly as written.
        /// </summary>
        [JsonProperty("fname spell")]
        public string FNameSpell { get; set; }
        [JsonProperty("lname")]
        public string LName { get; set; }
        [JsonProperty("lname spell")]
        public string LNameSpell { get; set; }
        [JsonProperty("jobTitle")]
        public string JobTitle { get; set; }
        [JsonProperty("numList")]
        public List<XYSdPhoneNumInfo> PhoneNumList { get; private set; }
        [JsonProperty("title")]
        public string Title { get; set; }

        public XYSdkContactInfo()
        {
            AddressInfoList = new List<XYSdkAddressInfo>();
            EmailList = new List<XYSdkEmail>();
            PhoneNumList = new List<XYSdPhoneNumInfo>();
        }
    }

}
