using System.Data.SQLite;
using AssistantDataProvider;
using WebDataType;
using Xunit;

namespace Backend.Tests.AssistantDataProvider
{
    public class ModelDatabaseTests
    {
        [Fact]
        public void FindsAPhoneModelByUsbIdAndByNameAndNotSupportedForAnUnknownOne()
        {
            string file = Databases.New(Databases.ModelSchema());
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                foreach (string[] model in new[] {
                    new[] { "Pixel 7", "GOOGLE/PIXEL7", "USB\\VID_18D1&PID_4EE7", "18D1", "Google" },
                    new[] { "Mate 40", "HUAWEI/MATE40", "USB\\VID_12D1&PID_107E", "12D1", "Huawei" } })
                {
                    SQLiteCommand insert = new SQLiteCommand("INSERT INTO mobile_model_data (MODEL_NAME, MODEL_ID, USB_ID, VID, VENDOR_NAME) VALUES (@n, @i, @u, @v, @m)", connection);
                    insert.Parameters.AddWithValue("@n", model[0]);
                    insert.Parameters.AddWithValue("@i", model[1]);
                    insert.Parameters.AddWithValue("@u", model[2]);
                    insert.Parameters.AddWithValue("@v", model[3]);
                    insert.Parameters.AddWithValue("@m", model[4]);
                    insert.ExecuteNonQuery();
                }
            }
            LocalDataProvider provider = LocalDataProvider.getInstance();
            MobileDatabase.getInstance().setPath(file);

            MobilePhone byUsb = provider.getPhoneInfo("USB\\VID_12D1&PID_107E", "Mate 40").mobileInfo;
            Assert.Equal("HUAWEI/MATE40", byUsb.MODEL_ID);
            Assert.Equal("Huawei", byUsb.VENDOR_NAME);
            Assert.Equal("12D1", byUsb.VID);
            MobilePhone byName = provider.getPhoneInfo(null, "Pixel 7").mobileInfo;
            Assert.Equal("USB\\VID_18D1&PID_4EE7", byName.USB_ID);
            Assert.Equal(string.Empty, byName.HID);
            Assert.Same(PhoneInfo.NOT_SUPPORTED_PHONEINFO, provider.getPhoneInfo("USB\\VID_0000&PID_0000", "Nothing"));
            Assert.Same(PhoneInfo.NOT_SUPPORTED_PHONEINFO, provider.getPhoneInfo(null, "O'Phone"));
        }
    }
}
