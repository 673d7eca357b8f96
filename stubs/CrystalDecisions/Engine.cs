// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine): only the
// types and members that src/ calls. A report definition is a plain text file, one entry a line:
//   parameter NAME      a parameter the report asks for
//   table NAME          a table it reads, logged on to the configured database
//   subreport NAME      a subreport, held in NAME.rpt beside the report
// Lines starting with '#' are comments. The report's page is text: the report file's name, each
// parameter with its applied value and each table with the server and database it logs on to.
// PrintToPrinter stands in for the printer: it appends the page to the file that the
// environment variable REPORT_PRINTER_FILE names (by default printed.txt beside the program).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportDocument
	{
		private string fileName;
		public DataDefinition DataDefinition = new DataDefinition();
		public Database Database = new Database();
		public ReportDefinition ReportDefinition = new ReportDefinition();

		public void Load(string path)
		{
			foreach (string line in File.ReadAllLines(path))
			{
				string[] entry = line.Trim().Split(new char[] { ' ' }, 2);
				if (entry.Length < 2 || entry[0].StartsWith("#"))
					continue;
				string name = entry[1].Trim();
				if (entry[0] == "parameter")
					DataDefinition.ParameterFields.Add(new ParameterFieldDefinition(name));
				else if (entry[0] == "table")
					Database.Tables.Add(new Table(name));
				else if (entry[0] == "subreport")
					ReportDefinition.ReportObjects.Add(new SubreportObject(name));
				else
					throw new InvalidDataException("Unknown report entry '" + entry[0] + "' in " + path);
			}
			fileName = path;
		}

		/// <summary>Lets go of the loaded report: its parameters, tables and subreports.</summary>
		public void Close()
		{
			DataDefinition = new DataDefinition();
			Database = new Database();
			ReportDefinition = new ReportDefinition();
			fileName = null;
		}

		public ReportDocument OpenSubreport(string name)
		{
			ReportDocument sub = new ReportDocument();
			sub.Load(Path.Combine(Path.GetDirectoryName(fileName), name + ".rpt"));
			return sub;
		}

		/// <summary>The report's page as text.</summary>
		public string Page()
		{
			StringBuilder page = new StringBuilder("Report: " + Path.GetFileName(fileName.Replace('\\', '/')) + Environment.NewLine);
			foreach (ParameterFieldDefinition field in DataDefinition.ParameterFields)
			{
				List<string> values = new List<string>();
				foreach (ParameterValue value in field.Applied)
					values.Add(Convert.ToString(value.Value));
				page.AppendLine(field.ParameterFieldName + " = " + string.Join(", ", values.ToArray()));
			}
			foreach (Table table in Database.Tables)
				page.AppendLine("Table " + table.Location + " on " + table.LogOnInfo.ConnectionInfo.ServerName + "/" + table.LogOnInfo.ConnectionInfo.DatabaseName);
			return page.ToString();
		}

		public void PrintToPrinter(int copies, bool collated, int startPage, int endPage)
		{
			string printer = Environment.GetEnvironmentVariable("REPORT_PRINTER_FILE");
			if (string.IsNullOrEmpty(printer))
				printer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printed.txt");
			for (int copy = 0; copy < copies; copy++)
				File.AppendAllText(printer, Page() + Environment.NewLine);
		}
	}

	public class DataDefinition
	{
		public ParameterFieldDefinitions ParameterFields = new ParameterFieldDefinitions();
	}

	public class ParameterFieldDefinitions : List<ParameterFieldDefinition>
	{
	}

	public class ParameterFieldDefinition
	{
		public ParameterFieldDefinition(string name)
		{
			ParameterFieldName = name;
		}
		public string ParameterFieldName;
		public ParameterValues CurrentValues = new ParameterValues();
		internal ParameterValues Applied = new ParameterValues();

		public void ApplyCurrentValues(ParameterValues values)
		{
			Applied = new ParameterValues();
			Applied.AddRange(values);
		}
	}

	public class Database
	{
		public List<Table> Tables = new List<Table>();
	}

	public class Table
	{
		public Table(string name)
		{
			Name = Location = name;
		}
		public string Name, Location;
		public TableLogOnInfo LogOnInfo = new TableLogOnInfo();
		private ConnectionInfo applied;

		public void ApplyLogOnInfo(TableLogOnInfo info)
		{
			applied = info.ConnectionInfo;
		}

		/// <summary>Opens a connection with the applied logon and says whether it opened.</summary>
		public bool TestConnectivity()
		{
			if (applied == null)
				return false;
			string connectionString = "server=" + applied.ServerName + ";database=" + applied.DatabaseName
				+ ";user id=" + applied.UserID + ";password=" + applied.Password + ";Connect Timeout=15";
			try
			{
				using (SqlConnection connection = new SqlConnection(connectionString))
					connection.Open();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class ReportDefinition
	{
		public List<ReportObject> ReportObjects = new List<ReportObject>();
	}

	public class ReportObject
	{
		public ReportObjectKind Kind;
	}

	public class SubreportObject : ReportObject
	{
		public SubreportObject(string name)
		{
			Kind = ReportObjectKind.SubreportObject;
			SubreportName = name;
		}
		public string SubreportName;
	}
}
