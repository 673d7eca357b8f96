using System.Data;

namespace cyriLix
{
	/// <summary>
	/// Stock take upload batch references, filled from spLstUploadReferences.
	/// </summary>
	public class dsUploadBatchRefs : DataSet
	{
		public dsUploadBatchRefs()
		{
			Tables.Add("Table").Columns.Add("BatchRef", typeof(string));
		}

		public DataTable _Table
		{
			get { return Tables["Table"]; }
		}
	}
}
