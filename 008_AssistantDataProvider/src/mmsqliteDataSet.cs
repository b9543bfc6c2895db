using System;
using System.Data;

namespace AssistantDataProvider
{
    /// <summary>
    /// Typed DataSet of the MM order store: table Order, all text, keyed by the order's own ID.
    /// Schema: mmsqlite.sql.
    /// </summary>
    public class mmsqliteDataSet : DataSet
    {
        private OrderDataTable tableOrder;

        public mmsqliteDataSet()
        {
            DataSetName = "mmsqliteDataSet";
            tableOrder = new OrderDataTable();
            Tables.Add(tableOrder);
        }

        public OrderDataTable Order
        {
            get { return tableOrder; }
        }

        public class OrderDataTable : DataTable
        {
            public OrderDataTable()
            {
                TableName = "Order";
                Columns.AddRange(new DataColumn[] {
                new DataColumn("ID", typeof(string)),
                new DataColumn("USER_ID", typeof(string)),
                new DataColumn("ACTIVATE_STATUS", typeof(string)),
                new DataColumn("CLIENT_OS_BITS", typeof(string)),
                new DataColumn("CLIENT_OS_NAME", typeof(string)),
                new DataColumn("CLIENT_OS_VERSION", typeof(string)),
                new DataColumn("TIMESTAMP", typeof(string)),
                new DataColumn("CREATE_USER_ID", typeof(string)),
                new DataColumn("FLAG", typeof(string)),
                new DataColumn("IMEI", typeof(string)),
                new DataColumn("IMSI", typeof(string)),
                new DataColumn("INSTALL_STATE", typeof(string)),
                new DataColumn("MAC", typeof(string)),
                new DataColumn("MM_VERSION", typeof(string)),
                new DataColumn("MOBILE_BRAND", typeof(string)),
                new DataColumn("MOBILE_TYPE", typeof(string)),
                new DataColumn("PACKAGE_ID", typeof(string)),
                new DataColumn("PACKAGE_VERSION", typeof(string)),
                new DataColumn("PHONE", typeof(string)),
                new DataColumn("REINSTALL", typeof(string)),
                new DataColumn("RESOURCE_ID", typeof(string)),
                new DataColumn("RESOURCE_NAME", typeof(string)),
                new DataColumn("RESOURCE_PACKAGE_NAME", typeof(string)),
                new DataColumn("RESOURCE_VERSION", typeof(string)),
                new DataColumn("MARK_STATE", typeof(string)),
                new DataColumn("F0", typeof(string)),
                new DataColumn("F1", typeof(string)),
                new DataColumn("F2", typeof(string)),
                new DataColumn("F3", typeof(string)),
                new DataColumn("F4", typeof(string)) });
                RowValues.MakeKey(this, false);
            }

            public OrderRow NewOrderRow()
            {
                return (OrderRow)NewRow();
            }

            public void AddOrderRow(OrderRow row)
            {
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new OrderRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(OrderRow);
            }
        }

        public class OrderRow : DataRow
        {
            internal OrderRow(DataRowBuilder rb) : base(rb)
            {
            }

            public string ID { get { return RowValues.Text(this, "ID"); } set { RowValues.Set(this, "ID", value); } }
            public string USER_ID { get { return RowValues.Text(this, "USER_ID"); } set { RowValues.Set(this, "USER_ID", value); } }
            public string ACTIVATE_STATUS { get { return RowValues.Text(this, "ACTIVATE_STATUS"); } set { RowValues.Set(this, "ACTIVATE_STATUS", value); } }
            public string CLIENT_OS_BITS { get { return RowValues.Text(this, "CLIENT_OS_BITS"); } set { RowValues.Set(this, "CLIENT_OS_BITS", value); } }
            public string CLIENT_OS_NAME { get { return RowValues.Text(this, "CLIENT_OS_NAME"); } set { RowValues.Set(this, "CLIENT_OS_NAME", value); } }
            public string CLIENT_OS_VERSION { get { return RowValues.Text(this, "CLIENT_OS_VERSION"); } set { RowValues.Set(this, "CLIENT_OS_VERSION", value); } }
            public string TIMESTAMP { get { return RowValues.Text(this, "TIMESTAMP"); } set { RowValues.Set(this, "TIMESTAMP", value); } }
            public string CREATE_USER_ID { get { return RowValues.Text(this, "CREATE_USER_ID"); } set { RowValues.Set(this, "CREATE_USER_ID", value); } }
            public string FLAG { get { return RowValues.Text(this, "FLAG"); } set { RowValues.Set(this, "FLAG", value); } }
            public string IMEI { get { return RowValues.Text(this, "IMEI"); } set { RowValues.Set(this, "IMEI", value); } }
            public string IMSI { get { return RowValues.Text(this, "IMSI"); } set { RowValues.Set(this, "IMSI", value); } }
            public string INSTALL_STATE { get { return RowValues.Text(this, "INSTALL_STATE"); } set { RowValues.Set(this, "INSTALL_STATE", value); } }
            public string MAC { get { return RowValues.Text(this, "MAC"); } set { RowValues.Set(this, "MAC", value); } }
            public string MM_VERSION { get { return RowValues.Text(this, "MM_VERSION"); } set { RowValues.Set(this, "MM_VERSION", value); } }
            public string MOBILE_BRAND { get { return RowValues.Text(this, "MOBILE_BRAND"); } set { RowValues.Set(this, "MOBILE_BRAND", value); } }
            public string MOBILE_TYPE { get { return RowValues.Text(this, "MOBILE_TYPE"); } set { RowValues.Set(this, "MOBILE_TYPE", value); } }
            public string PACKAGE_ID { get { return RowValues.Text(this, "PACKAGE_ID"); } set { RowValues.Set(this, "PACKAGE_ID", value); } }
            public string PACKAGE_VERSION { get { return RowValues.Text(this, "PACKAGE_VERSION"); } set { RowValues.Set(this, "PACKAGE_VERSION", value); } }
            public string PHONE { get { return RowValues.Text(this, "PHONE"); } set { RowValues.Set(this, "PHONE", value); } }
            public string REINSTALL { get { return RowValues.Text(this, "REINSTALL"); } set { RowValues.Set(this, "REINSTALL", value); } }
            public string RESOURCE_ID { get { return RowValues.Text(this, "RESOURCE_ID"); } set { RowValues.Set(this, "RESOURCE_ID", value); } }
            public string RESOURCE_NAME { get { return RowValues.Text(this, "RESOURCE_NAME"); } set { RowValues.Set(this, "RESOURCE_NAME", value); } }
            public string RESOURCE_PACKAGE_NAME { get { return RowValues.Text(this, "RESOURCE_PACKAGE_NAME"); } set { RowValues.Set(this, "RESOURCE_PACKAGE_NAME", value); } }
            public string RESOURCE_VERSION { get { return RowValues.Text(this, "RESOURCE_VERSION"); } set { RowValues.Set(this, "RESOURCE_VERSION", value); } }
            public string MARK_STATE { get { return RowValues.Text(this, "MARK_STATE"); } set { RowValues.Set(this, "MARK_STATE", value); } }
            public string F0 { get { return RowValues.Text(this, "F0"); } set { RowValues.Set(this, "F0", value); } }
            public string F1 { get { return RowValues.Text(this, "F1"); } set { RowValues.Set(this, "F1", value); } }
        }
    }
}
