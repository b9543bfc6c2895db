using System;
using System.Data;
using AssistantDataProvider;
using AssistantDataProvider.LocalDataSetTableAdapters;
using Xunit;

namespace Backend.Tests.AssistantDataProvider
{
    /// <summary>
    /// The order store under OrderOutbox: its rows are written one at a time, get their ID from the
    /// database, and are changed only while the stored row still holds what was read.
    /// </summary>
    public class OrderStoreTests
    {
        [Fact]
        public void AnOrderIsStoredWithItsIdCompletedAndNotOverwrittenOnceChangedElsewhere()
        {
            Databases.NewOrderStore();
            OrderTableAdapter adapter = new OrderTableAdapter();
            LocalDataSet.OrderDataTable orders = new LocalDataSet().Order;
            adapter.Fill(orders);
            LocalDataSet.OrderRow row = orders.NewOrderRow();
            row.IMEI = "860000000000001";
            row.OPER_USER_ID = "u1";
            row.PAY_RATE = 100;
            orders.AddOrderRow(row);

            Assert.Equal(1, adapter.Update(row));
            Assert.True(row.ID > 0);
            row.COMPLETE_DATE = new DateTime(2024, 5, 6, 7, 8, 9);
            Assert.Equal(1, adapter.Update(row));

            LocalDataSet.OrderDataTable stored = new LocalDataSet().Order;
            adapter.Fill(stored);
            LocalDataSet.OrderRow again = stored.FindByID(row.ID);
            Assert.Equal("860000000000001", again.IMEI);
            Assert.Equal(100, again.PAY_RATE);
            Assert.Equal(row.COMPLETE_DATE, again.COMPLETE_DATE);
            Assert.Null(again.WORK_ORDER_ID);
            Assert.Throws<StrongTypingException>(() => again.IS_MONTH_CYCLE);

            again.WORK_ORDER_ID = "W1";
            adapter.Update(again);
            row.REMARK = "late";
            Assert.Throws<DBConcurrencyException>(() => adapter.Update(row));
        }

        [Fact]
        public void AFlowRecordIsReadFromItsRowAndItsUploadMarkIsStored()
        {
            Databases.NewOrderStore();
            MM_GIVE_FLOWTableAdapter adapter = new MM_GIVE_FLOWTableAdapter();
            LocalDataSet.MM_GIVE_FLOWDataTable flows = new LocalDataSet().MM_GIVE_FLOW;
            adapter.Fill(flows);
            LocalMMFlowRecord.Bind(flows, row => adapter.Update(row));
            LocalDataSet.MM_GIVE_FLOWRow newRow = flows.NewMM_GIVE_FLOWRow();
            newRow.IMEI = "860000000000001";
            newRow.CLIENT_VERSION = "3.1.0";
            newRow.CLIENT_DEAL_DATE = new DateTime(2024, 5, 6);
            newRow.MARK_STATE = LocalMMFlowRecord.PENDING;
            newRow.TYPE = (int)LocalMMFlowRecord.FlowType.Rece;
            flows.AddMM_GIVE_FLOWRow(newRow);
            adapter.Update(newRow);

            LocalMMFlowRecord record = LocalMMFlowRecord.Build(newRow);
            Assert.True(record.ID > 0);
            Assert.Equal(LocalMMFlowRecord.FlowType.Pay, record.Type);
            Assert.Equal("3.1.0", record.CLIENT_VERSION);
            record.Mark(LocalMMFlowRecord.UPLOADED_VERSION);

            LocalDataSet.MM_GIVE_FLOWDataTable stored = new LocalDataSet().MM_GIVE_FLOW;
            adapter.Fill(stored);
            Assert.Equal(LocalMMFlowRecord.UPLOADED_VERSION, Assert.Single(stored.Select())["MARK_STATE"]);
        }
    }
}
