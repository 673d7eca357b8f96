/*
 * Data set with one table, named after the receipt procedure. Its columns take that procedure's
 * field names, so a fill maps them by name.
 */
using System.Data;
using cyriLix.StoredProcs;

namespace lanveTra
{
	/// <summary>
	/// Receipt lines of one goods-in reference, filled from spGetReceipt.
	/// </summary>
	public class dsReceipt : DataSet
	{
		public dsReceipt()
		{
			DataTable table = Tables.Add(GetReceipt.Name);
			table.Columns.Add(GetReceipt.Fields.ReferenceNumber, typeof(string));
			table.Columns.Add(GetReceipt.Fields.ItemNumber, typeof(string));
			table.Columns.Add(GetReceipt.Fields.Description, typeof(string));
			table.Columns.Add(GetReceipt.Fields.SerialNumber, typeof(string));
			// Quantity is the one int column; a fill must give it numbers.
			table.Columns.Add(GetReceipt.Fields.Quantity, typeof(int));
		}

		public DataTable spGetReceipt
		{
			get { return Tables[GetReceipt.Name]; }
		}
	}
}
