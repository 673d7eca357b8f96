// Stand-in for the Crystal Reports runtime (CrystalDecisions.Shared): only the types and members
// that src/ calls. It renders no real report; see Engine.cs.
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
	public enum ReportObjectKind { FieldObject, TextObject, SubreportObject }

	public class ParameterValue
	{
		public object Value;
	}

	public class ParameterDiscreteValue : ParameterValue
	{
	}

	public class ParameterValues : List<ParameterValue>
	{
	}

	public class ConnectionInfo
	{
		public string ServerName, DatabaseName, UserID, Password;
	}

	public class TableLogOnInfo
	{
		public ConnectionInfo ConnectionInfo = new ConnectionInfo();
	}
}
