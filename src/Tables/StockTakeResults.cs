/*
 * Names the HandsetStockTakeResults table and its item number and serial number columns.
 */
namespace cyriLix.Tables
{
	public class StockTakeResults
	{
		public static string Name = "HandsetStockTakeResults";
		public class FieldName
		{
			public static string ItemNumber = "ItemNumber";
			public static string SerialNumber = "SerialNumber";
		}
	}
}
