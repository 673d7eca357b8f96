/*
 * Names the spRemoveReceipt stored procedure and its reference parameter.
 */
namespace cyriLix.StoredProcs
{
	public class RemoveReceipt
	{
		public static string Name = "spRemoveReceipt";
		public class Params
		{
			public static string ReferenceNumber = "@ReferenceNumber";
		}
	}
}
