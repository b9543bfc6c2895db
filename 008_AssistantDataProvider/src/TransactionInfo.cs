/*
 * Holds one transaction record as public string fields, with the start date and the step kept as
 * text.
 */
using System.Data.OleDb;

namespace AssistantDataProvider
{
    public class TransactionInfo
    {
        public string id;
        public string modelid;
        public string imei;
        public string phoneNumber;
        public string startDate;
        public string type;
        public string step;
        public string username;
    }
}
