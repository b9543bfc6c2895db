/*
 * Keeps an outbox of orders in a SQLite-backed typed DataSet table and tracks each order through a
 * mark state. Add converts an MMOrderData into a row stamped PENDING and saves it;
 * MarkAsSuccessful, MarkAsFailed and Clear look the row up by ID, change its MARK_STATE (and for
 * failures the result code and error text) and save it again. GetNotCleardOrders returns rows
 * whose state is not one of the two cleared states, and Row2Order turns a row back into
 * MMOrderData. All public methods except Row2Order lock the same static object GetInstance uses,
 * so table reads and writes run one at a time.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using WebDataType;
using System.Data;

namespace AssistantDataProvider
{
	/// <summary>
	/// Order Table Manager
	/// </summary>
	public class MMOrderOutbox
	{
		object sync = new object();
		/// <summary>
		/// state of not cleared
		/// </summary>
		public static string PENDING = "PENDING";
		/// <summary>
		/// state of not cleared
		/// </summary>
		public static string SUCCESSFUL = "SUCCESSFUL";
		/// <summary>
		/// state of not cleared
		/// </summary>
		public static string FAILED = "FAILED";
		/// <summary>
		/// state of cleared
		/// </summary>
		public static string SUCCESSFUL_CLEARED = "SUCCESSFUL_CLEARED";
		/// <summary>
		/// state of cleared
		/// </summary>
		public static string FAILED_CLEARED = "FAILED_CLEARED";
		private AssistantDataProvider.mmsqliteDataSet dSorder;
		/// <summary>
		/// dtOrder is the in-memory table that every lookup filters and every new row joins;
		/// adOrder writes rows changed in it back to the database.
		/// </summary>
		private AssistantDataProvider.mmsqliteDataSet.OrderDataTable dtOrder;
		private AssistantDataProvider.mmsqliteDataSetTableAdapters.OrderTableAdapter adOrder;
		string tableName = "Order";

		/// <summary>
		/// to get an instance
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MMOrderOutbox GetInstance()
		{
			// Every call takes the lock, so two threads asking at once cannot each build a
			// separate instance.
			object o = instLock;
			System.Threading.Monitor.Enter(o);
			try
			{
				if (instance == null)
				{
					instance = new MMOrderOutbox();
				}
				return instance;
			}
			finally
			{
				System.Threading.Monitor.Exit(o);
			}
		}

		/// <summary>
		/// to add an order which state is not cleared
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(MMOrderData order)
		{
			// Instance methods lock the static instLock rather than a per-object lock, so they
			// serialize against GetInstance and against each other.
			object o = instLock;
			System.Threading.Monitor.Enter(o);
			try
			{
				mmsqliteDataSet.OrderRow orderRow = Order2Row(order);
				dtOrder.AddOrderRow(orderRow);
				// The row must already be in dtOrder before Update so the adapter treats it as an
				// added row and inserts it; Update sends only that row.
				adOrder.Update(orderRow);
			}
			finally
			{
				System.Threading.Monitor.Exit(o);
			}
		}

		/// <summary>
		/// to mark an order is successful
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void MarkAsSuccessful(string id)
		{
			object o = instLock;
			System.Threading.Monitor.Enter(o);
			try
			{
				string markState = SUCCESSFUL;
				// Only MARK_STATE changes here; F0 and F1 values left by an earlier failure stay
				// as they were. The current state is not checked, so a FAILED or cleared order can
				// also be marked successful.
				Set_MarkStateResultErrorInfo(id, markState);
			}
			finally
			{
				System.Threading.Monitor.Exit(o);
			}
		}

		/// <summary>
		/// to mark an order is failed
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void MarkAsFailed(string id, string resultCode, string errorInfo)
		{
			object o = instLock;
			System.Threading.Monitor.Enter(o);
			try
			{
				string markState = FAILED;
				// resultCode goes to column F0 and errorInfo to F1; passing null for either leaves
				// that column unchanged.
				Set_MarkStateResultErrorInfo(id, markState, resultCode, errorInfo);
			}
			finally
			{
				System.Threading.Monitor.Exit(o);
			}
		}

		/// <summary>
		/// to clear an order which state is cleared
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Clear(string id, bool isSuccessful)
		{
			object o = instLock;
			System.Threading.Monitor.Enter(o);
			try
			{
				// For example Clear(id, true) stores SUCCESSFUL_CLEARED and Clear(id, false)
				// stores FAILED_CLEARED; either state removes the order from GetNotCleardOrders.
				string markState = isSuccessful ? SUCCESSFUL_CLEARED : FAILED_CLEARED;
				Set_MarkStateResultErrorInfo(id, markState);
			}
			finally
			{
				System.Threading.Monitor.Exit(o);
			}
		}

		/// <summary>
		/// to get the orders that state is not cleared
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<mmsqliteDataSet.OrderRow> GetNotCleardOrders()
		{
			object o = instLock;
			System.Threading.Monitor.Enter(o);
			try
			{
				List<mmsqliteDataSet.OrderRow> orders = null;
				// The filter keeps every row whose state is not one of the two cleared values, so
				// PENDING, SUCCESSFUL and FAILED rows are all returned.
				DataRow[] rows = dtOrder.Select(string.Format("MARK_STATE NOT IN('{0}','{1}')", SUCCESSFUL_CLEARED, FAILED_CLEARED));
				if (rows != null && rows.Length > 0)
				{
					orders = new List<mmsqliteDataSet.OrderRow>();
					foreach (var row in rows)
					{
						orders.Add(row as mmsqliteDataSet.OrderRow);
					}
				}
				// When nothing matches, the result is null rather than an empty list, so callers
				// must check before iterating. The list holds the table's own row objects, not
				// copies.
				return orders;
			}
			finally
			{
				System.Threading.Monitor.Exit(o);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MMOrderData Row2Order(mmsqliteDataSet.OrderRow orderRow)
		{
			// Reverses Order2Row for the order columns only; MARK_STATE, F0 and F1 are not carried
			// back. Reading a typed column that holds DBNull through these properties throws, and
			// this method takes no lock.
			return new MMOrderData()
			{
				ID = orderRow.ID,
				USER_ID = orderRow.USER_ID,
				ACTIVATE_STATUS = orderRow.ACTIVATE_STATUS,
				CLIENT_OS_BITS = orderRow.CLIENT_OS_BITS,
				CLIENT_OS_NAME = orderRow.CLIENT_OS_NAME,
				CLIENT_OS_VERSION = orderRow.CLIENT_OS_VERSION,
				TIMESTAMP = orderRow.TIMESTAMP,
				CREATE_USER_ID = orderRow.CREATE_USER_ID,
				FLAG = orderRow.FLAG,
				IMEI = orderRow.IMEI,
				IMSI = orderRow.IMSI,
				INSTALL_STATE = orderRow.INSTALL_STATE,
				MAC = orderRow.MAC,
				MM_VERSION = orderRow.MM_VERSION,
				MOBILE_BRAND = orderRow.MOBILE_BRAND,
				MOBILE_TYPE = orderRow.MOBILE_TYPE,
				PACKAGE_ID = orderRow.PACKAGE_ID,
				PACKAGE_VERSION = orderRow.PACKAGE_VERSION,
				PHONE = orderRow.PHONE,
				REINSTALL = orderRow.REINSTALL,
				RESOURCE_ID = orderRow.RESOURCE_ID,
				RESOURCE_NAME = orderRow.RESOURCE_NAME,
				RESOURCE_PACKAGE_NAME = orderRow.RESOURCE_PACKAGE_NAME,
				RESOURCE_VERSION = orderRow.RESOURCE_VERSION
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private mmsqliteDataSet.OrderRow Order2Row(MMOrderData order)
		{
			// NewOrderRow creates a row with dtOrder's schema without adding it to the table; Add
			// attaches it afterwards.
			mmsqliteDataSet.OrderRow orderRow = dtOrder.NewOrderRow();
			orderRow.ID = order.ID;
			orderRow.USER_ID = order.USER_ID;
			orderRow.ACTIVATE_STATUS = order.ACTIVATE_STATUS;
			orderRow.CLIENT_OS_BITS = order.CLIENT_OS_BITS;
			orderRow.CLIENT_OS_NAME = order.CLIENT_OS_NAME;
			orderRow.CLIENT_OS_VERSION = order.CLIENT_OS_VERSION;
			orderRow.TIMESTAMP = order.TIMESTAMP;
			orderRow.CREATE_USER_ID = order.CREATE_USER_ID;
			orderRow.FLAG = order.FLAG;
			orderRow.IMEI = order.IMEI;
			orderRow.IMSI = order.IMSI;
			orderRow.INSTALL_STATE = order.INSTALL_STATE;
			orderRow.MAC = order.MAC;
			orderRow.MM_VERSION = order.MM_VERSION;
			orderRow.MOBILE_BRAND = order.MOBILE_BRAND;
			orderRow.MOBILE_TYPE = order.MOBILE_TYPE;
			orderRow.PACKAGE_ID = order.PACKAGE_ID;
			orderRow.PACKAGE_VERSION = order.PACKAGE_VERSION;
			orderRow.PHONE = order.PHONE;
			orderRow.REINSTALL = order.REINSTALL;
			orderRow.RESOURCE_ID = order.RESOURCE_ID;
			orderRow.RESOURCE_NAME = order.RESOURCE_NAME;
			orderRow.RESOURCE_PACKAGE_NAME = order.RESOURCE_PACKAGE_NAME;
			orderRow.RESOURCE_VERSION = order.RESOURCE_VERSION;
			// Every new order starts as PENDING, which is what makes it appear in
			// GetNotCleardOrders.
			orderRow.MARK_STATE = PENDING;
			return orderRow;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Set_MarkStateResultErrorInfo(string id, string markState, string resultCode = null, string errorInfo = null)
		{
			// Single quotes are doubled so the ID stays one literal inside the filter expression:
			// an ID of a'b becomes ID = 'a''b'.
			string safeId = id == null ? null : id.Replace("'", "''");
			DataRow[] rows = dtOrder.Select(string.Format("ID = '{0}'", safeId));
			// If no row has the ID, nothing is changed or saved and no error is raised; if several
			// match, only the first is updated.
			if (rows != null && rows.Length > 0)
			{
				mmsqliteDataSet.OrderRow orderRow = rows[0] as mmsqliteDataSet.OrderRow;
				orderRow.MARK_STATE = markState;
				if (resultCode != null)
				{
					orderRow.F0 = resultCode;
				}
				if (errorInfo != null)
				{
					orderRow.F1 = errorInfo;
				}
				// Update writes only this row back, so the new state is persisted at once.
				adOrder.Update(orderRow);
			}
		}
		/// <summary>
		/// to create a instance
		/// </summary>
		static object instLock = new object();
		/// <summary>
		/// to create a instance
		/// </summary>
		static MMOrderOutbox instance;
	}
}
