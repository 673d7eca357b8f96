/*
 * Names the spRemoveUploadReference stored procedure and its reference parameter.
 */
namespace cyriLix.StoredProcs
{
	public class RemoveUploadReference
	{
		public static string Name = "spRemoveUploadReference";
		public class Params
		{
			public static string Reference = "@Reference";
		}
	}
}
