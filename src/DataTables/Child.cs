/*
 * Column names for a child data table: item number, serial number and row ID.
 */
namespace cyriLix.DataTables
{
	public class Child
	{
		public Child()
		{
			
		}
		public class FieldName
		{
			public static string ItemNumber = "ItemNumber";
			public static string SerialNumber = "SerialNumber";
			public static string RowID = "RowID";
		}
	}
}
