/*
 * String keys for the appSettings entries that the configuration form reads on load and rewrites
 * on update, plus a data relation name; each key must match an add element's key attribute
 * exactly.
 */
namespace cyriLix
{
	public class AppSettingKeys
	{
		/// <summary>
		/// The same key is read back in Config_Load and written with a trailing backslash in
		/// btnUpdate_Click.
		/// </summary>
		public static string ReportsDir = "reportsdir";
		public static string Server = "server";
		public static string UserID = "uid";
		public static string Password = "pwd";
		public static string Database = "database";

		public static string BarCodeReport = "barcodereport";
		public static string PropStkAdjReport = "proposedstockAdj";
		public static string GoodsInReport = "goodsin";
		public static string Configured = "configured";

		public static string PreviewBarcode = "previewbarcode";
		public static string PreviewStkAdj = "previewstkadj";
		public static string PreviewGoodsIn = "previewgoodsin";

	}

	public class DataRelationNames
	{
		public static string StockTakeHistory = "Stock Take History";
	}
}
