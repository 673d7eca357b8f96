using System.Data;

namespace cyriLix
{
	/// <summary>
	/// Goods-in reference numbers, filled from spReferenceNumbers.
	/// </summary>
	public class dsRefNos : DataSet
	{
		public dsRefNos()
		{
			Tables.Add("dbo_spReferenceNumbers").Columns.Add("ReferenceNo", typeof(string));
		}

		public DataTable dbo_spReferenceNumbers
		{
			get { return Tables["dbo_spReferenceNumbers"]; }
		}
	}
}
