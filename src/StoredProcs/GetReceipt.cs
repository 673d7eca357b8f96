/*
 * Names the spGetReceipt stored procedure, its single reference parameter and the columns of the
 * rows it returns.
 */
namespace cyriLix.StoredProcs
{
	public class GetReceipt
	{
		public static string Name = "spGetReceipt";
		public class Params
		{
			public static string ReferenceNumber = "@ReferenceNumber";
		}

		public class Fields
		{
			public static string ReferenceNumber = "ReferenceNo";
			public static string ItemNumber = "ItemNumber";
			public static string Description = "Description";
			public static string SerialNumber = "SerialNumber";
			public static string Quantity = "Quantity";
		}
	}
}
