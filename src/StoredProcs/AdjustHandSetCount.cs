/*
 * Names the AdjustHandSetCount stored procedure and its parameters, each carrying the @ prefix
 * that SQL parameter names use.
 */
namespace cyriLix.StoredProcs
{
	public class AdjustHandsetCount
	{
		public static string Name = "AdjustHandSetCount";
		public class Params
		{
			public static string ItemNumber = "@ItemNumber";
			public static string SerialNumber = "@SerialNumber";
			public static string Quantity = "@Quantity";
			public static string RowID = "@RowID";
			public static string Disposition = "@Disposition";
		}
	}
}
