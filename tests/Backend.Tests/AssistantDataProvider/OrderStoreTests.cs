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
    }
}
