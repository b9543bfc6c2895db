namespace AssistantDataProvider {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class LocalDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class OrderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            private void InitClass() {
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnMerchantOrderNo = new global::System.Data.DataColumn("MerchantOrderNo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMerchantOrderNo);
                this.columnOrderNumber = new global::System.Data.DataColumn("OrderNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrderNumber);
                this.columnPayStatus = new global::System.Data.DataColumn("PayStatus", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPayStatus);
                this.columnAlipayID = new global::System.Data.DataColumn("AlipayID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlipayID);
                this.columnTotalPrice = new global::System.Data.DataColumn("TotalPrice", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTotalPrice);
                this.columnAlipayTransStatus = new global::System.Data.DataColumn("AlipayTransStatus", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlipayTransStatus);
                this.columnAlipayTransTime = new global::System.Data.DataColumn("AlipayTransTime", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlipayTransTime);
                this.columnAlipayTransAmount = new global::System.Data.DataColumn("AlipayTransAmount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlipayTransAmount);
                this.columnSaleType = new global::System.Data.DataColumn("SaleType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSaleType);
                this.columnSaleTime = new global::System.Data.DataColumn("SaleTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSaleTime);
                this.columnBuyer = new global::System.Data.DataColumn("Buyer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuyer);
                this.columnBuyerPhone = new global::System.Data.DataColumn("BuyerPhone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuyerPhone);
                this.columnDeliveryAddress = new global::System.Data.DataColumn("DeliveryAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeliveryAddress);
                this.columnBuyerNote = new global::System.Data.DataColumn("BuyerNote", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuyerNote);
                this.columnStore = new global::System.Data.DataColumn("Store", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStore);
                this.columnStorePhone = new global::System.Data.DataColumn("StorePhone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStorePhone);
                this.columnStoreNote = new global::System.Data.DataColumn("StoreNote", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStoreNote);
                this.columnStoreAddress = new global::System.Data.DataColumn("StoreAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStoreAddress);
                this.columnStoreStartTime = new global::System.Data.DataColumn("StoreStartTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStoreStartTime);
                this.columnStoreEndTime = new global::System.Data.DataColumn("StoreEndTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStoreEndTime);
                this.columnStoreDistance = new global::System.Data.DataColumn("StoreDistance", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStoreDistance);
                this.columnStoreLongitude = new global::System.Data.DataColumn("StoreLongitude", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStoreLongitude);
                this.columnStoreLatitude = new global::System.Data.DataColumn("StoreLatitude", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStoreLatitude);
                this.columnLogisticsType = new global::System.Data.DataColumn("LogisticsType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogisticsType);
                this.columnLogisticsStatus = new global::System.Data.DataColumn("LogisticsStatus", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogisticsStatus);
                this.columnCourier = new global::System.Data.DataColumn("Courier", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCourier);
                this.columnCourierPhone = new global::System.Data.DataColumn("CourierPhone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCourierPhone);
                this.columnCourierNote = new global::System.Data.DataColumn("CourierNote", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCourierNote);
                this.columnCourierLongitude = new global::System.Data.DataColumn("CourierLongitude", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCourierLongitude);
                this.columnCourierLatitude = new global::System.Data.DataColumn("CourierLatitude", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCourierLatitude);
                this.columnAssignStatus = new global::System.Data.DataColumn("AssignStatus", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssignStatus);
                this.columnAssignTime = new global::System.Data.DataColumn("AssignTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssignTime);
                this.columnDeliveryFee = new global::System.Data.DataColumn("DeliveryFee", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeliveryFee);
                this.columnEstimatedDeliveryTime = new global::System.Data.DataColumn("EstimatedDeliveryTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstimatedDeliveryTime);
                this.columnEstimatedMinDeliveryTime = new global::System.Data.DataColumn("EstimatedMinDeliveryTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstimatedMinDeliveryTime);
                this.columnSendTime = new global::System.Data.DataColumn("SendTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSendTime);
                this.columnAcceptTime = new global::System.Data.DataColumn("AcceptTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAcceptTime);
                this.columnFetchTime = new global::System.Data.DataColumn("FetchTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFetchTime);
                this.columnArriveTime = new global::System.Data.DataColumn("ArriveTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArriveTime);
                this.columnDeliverTime = new global::System.Data.DataColumn("DeliverTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeliverTime);
                this.columnMerchantRemark = new global::System.Data.DataColumn("MerchantRemark", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMerchantRemark);
                this.columnCancelReason = new global::System.Data.DataColumn("CancelReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCancelReason);
                this.columnUpdateTime = new global::System.Data.DataColumn("UpdateTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUpdateTime);
                this.columnRecordTime = new global::System.Data.DataColumn("RecordTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecordTime);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnIndex}, true));
                this.columnIndex.AutoIncrement = true;
                this.columnIndex.AutoIncrementSeed = 1;
                this.columnIndex.AllowDBNull = false;
                this.columnIndex.Unique = true;
                this.columnMerchantOrderNo.MaxLength = 2147483647;
                this.columnOrderNumber.MaxLength = 2147483647;
                this.columnPayStatus.MaxLength = 2147483647;
                this.columnAlipayID.MaxLength = 2147483647;
                this.columnTotalPrice.MaxLength = 2147483647;
                this.columnAlipayTransStatus.MaxLength = 2147483647;
                this.columnStore.MaxLength = 2147483647;
                this.columnStorePhone.MaxLength = 2147483647;
                this.columnStoreNote.MaxLength = 2147483647;
                this.columnStoreAddress.MaxLength = 2147483647;
                this.columnStoreStartTime.MaxLength = 2147483647;
                this.columnStoreEndTime.MaxLength = 2147483647;
                this.columnStoreDistance.MaxLength = 2147483647;
                this.columnStoreLongitude.MaxLength = 2147483647;
                this.columnStoreLatitude.MaxLength = 2147483647;
                this.columnLogisticsType.MaxLength = 2147483647;
                this.columnLogisticsStatus.MaxLength = 2147483647;
                this.columnCourier.MaxLength = 2147483647;
                this.columnCourierPhone.MaxLength = 2147483647;
                this.columnCourierNote.MaxLength = 2147483647;
                this.columnAssignTime.MaxLength = 2147483647;
                this.columnDeliveryFee.MaxLength = 2147483647;
                this.columnEstimatedDeliveryTime.MaxLength = 2147483647;
                this.columnBuyer.MaxLength = 2147483647;
                this.columnSaleType.MaxLength = 2147483647;
                this.columnSaleTime.MaxLength = 2147483647;
                this.columnBuyerPhone.MaxLength = 2147483647;
                this.columnDeliveryAddress.MaxLength = 2147483647;
                this.columnBuyerNote.MaxLength = 2147483647;
                this.columnEstimatedMinDeliveryTime.MaxLength = 2147483647;
                this.columnSendTime.MaxLength = 2147483647;
                this.columnAcceptTime.MaxLength = 2147483647;
                this.columnFetchTime.MaxLength = 2147483647;
                this.columnArriveTime.MaxLength = 2147483647;
                this.columnDeliverTime.MaxLength = 2147483647;
                this.columnMerchantRemark.MaxLength = 2147483647;
                this.columnCancelReason.MaxLength = 2147483647;
                this.columnUpdateTime.MaxLength = 2147483647;
                this.columnRecordTime.MaxLength = 2147483647;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public OrderRow NewOrderRow() {
                return ((OrderRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OrderRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(OrderRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.OrderRowChanged != null)) {
                    this.OrderRowChanged(this, new OrderRowChangeEvent(((OrderRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.OrderRowChanging != null)) {
                    this.OrderRowChanging(this, new OrderRowChangeEvent(((OrderRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.OrderRowDeleted != null)) {
                    this.OrderRowDeleted(this, new OrderRowChangeEvent(((OrderRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.OrderRowDeleting != null)) {
                    this.OrderRowDeleting(this, new OrderRowChangeEvent(((OrderRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void RemoveOrderRow(OrderRow row) {
                this.Rows.Remove(row);
            }
        }
    }
}

#pragma warning restore 1591
