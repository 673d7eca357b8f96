/*
 * Names the posthandsetreceipt stored procedure and its five parameters.
 */
namespace cyriLix.StoredProcs
{
	public class PostReceipt
	{
		public static string Name = "posthandsetreceipt";
		public class Params
		{
			public static string ReferenceNumber = "@DeliveryReference";
			public static string ItemNumber = "@itemnumber";
			public static string SerialNumber = "@serialnumber";
			public static string Quantity = "@Quantity";
			public static string LabelRequired = "@LabelRequired";
		}
	}
}
