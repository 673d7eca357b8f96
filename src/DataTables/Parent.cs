/*
 * Column names for a parent data table holding an item's serial number, quantities, cost, price,
 * description, row ID and disposition.
 */
namespace cyriLix.DataTables
{
	public class Parent
	{
		public Parent()
		{
			
		}
		public class FieldName
		{
			public static string ItemNumber = "ItemNumber";
			public static string SerialNumber = "SerialNumber";
            /// <summary>
            /// This field maps to the column "ActualQty", not a column named after the field.
            /// </summary>
            public static string NewAdjustment = "ActualQty";
			public static string ProposedAdjustment = "ProposedAdj";
			public static string AvgCostPrice = "AverageCostPrice";
			public static string RRP = "RRP";
			public static string Description = "Description";
			public static string RowID = "RowID";
			public static string Disposition = "Disposition";
		}
	}
}
