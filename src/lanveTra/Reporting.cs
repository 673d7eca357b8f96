/*
 * Loads a Crystal report file, fills its parameters from a hashtable, and logs every table of the
 * report and its subreports on to the database named in the application settings. getReport does
 * this work for both viewReport, which hands the result to a viewer, and printReport, which prints
 * and then closes it. On any failure the user sees a message box, a trace line is written, and
 * null is returned.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Diagnostics;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using System.IO;
using System.Windows.Forms;

namespace lanveTra
{
	/// <summary>
	/// Summary description for Reporting.
	/// </summary>
	public class Reporting
	{
		public Reporting()
		{
		}
	
		/// <summary>
		/// Clearing ReportSource first drops the previous report before the new one is loaded. If
		/// getReport fails, the viewer is given null as its source.
		/// </summary>
		public void viewReport(CrystalReportViewer CRViewer, string ReportName, Hashtable htParams)
		{
			CRViewer.ReportSource = null;
			CRViewer.ReportSource =  getReport(ReportName, htParams);
			CRViewer.ShowFirstPage();
		}

		/// <summary>
		/// A null document is skipped, since getReport has already shown the error. Otherwise one
		/// collated copy is printed and the document is closed.
		/// </summary>
		public void printReport(string ReportName, Hashtable htParams)
		{
			ReportDocument doc = getReport(ReportName, htParams);
			if (doc != null)
			{
				doc.PrintToPrinter(1,true,0,0);
				doc.Close();
			}
		}

		public ReportDocument getReport(string ReportName, Hashtable htParams)
		{
			ReportDocument doc = new ReportDocument();
			try
			{
				doc.Load(ReportName);					
				ParameterFieldDefinitions myParamFields = doc.DataDefinition.ParameterFields;
			
				foreach (ParameterFieldDefinition myParamField in myParamFields)
				{
					string Name = myParamField.ParameterFieldName;
					// Every parameter that the report defines must have an entry in htParams under
					// the same name. A missing key makes ToString throw, which sends control to
					// the catch block.
					string val = htParams[Name].ToString();

					ParameterDiscreteValue myParamDiscreteValue = new ParameterDiscreteValue();
					myParamDiscreteValue.Value = val;
					ParameterValues myParamValues = myParamField.CurrentValues;

					// The discrete value is added to the field's current values, and the
					// collection is applied back so the report uses it.
					myParamValues.Add(myParamDiscreteValue);
					myParamField.ApplyCurrentValues(myParamValues);
				}	
				
				// Server, database, user and password are read from appSettings under the
				// AppSettingKeys names. A failed logon is turned into an exception so it takes the
				// same error path as a load failure.
				if (!Logon(doc, ConfigurationSettings.AppSettings[cyriLix.AppSettingKeys.Server],
					ConfigurationSettings.AppSettings[cyriLix.AppSettingKeys.Database],
					ConfigurationSettings.AppSettings[cyriLix.AppSettingKeys.UserID],
					ConfigurationSettings.AppSettings[cyriLix.AppSettingKeys.Password]))
					throw new Exception("Unable to log on to the report's database");
				
				return doc;
			}
			catch(Exception myException)
			{
				doc.Close();
				// The message depends on whether the file exists: a missing file asks for the
				// report path to be configured, otherwise the exception text is shown.
				if (!File.Exists(ReportName))
					MessageBox.Show(	
						"Unable to find report:\n\n" + ReportName + "\n\n" +
						"Please configure the path to the reports", "Report Load Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				else
					MessageBox.Show("The following error has occurred\n\n" 
						+ myException.Message, "Reporting Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);

				
				Trace.WriteLine(DateTime.Now.ToString() + " Crystal Error:" + myException.Message);
				// Callers get null on any failure, including a failed logon.
				return null;
			}
		}

		/// <summary>
		/// Points each table of one report at ci and tests its connection, stopping at the first
		/// table that fails. After the test, a location such as "dbo.Orders" is cut to "Orders",
		/// the text after the last dot. A name with no dot, or with only a leading dot, keeps the
		/// table name.
		/// </summary>
		private bool ApplyLogon(ReportDocument cr, ConnectionInfo ci)
		{
			TableLogOnInfo li;
			foreach (Table crTable in cr.Database.Tables)
			{
				li = crTable.LogOnInfo;
				li.ConnectionInfo = ci;
				crTable.ApplyLogOnInfo(li);
				crTable.Location = crTable.Name;
				if (!crTable.TestConnectivity())
					return false;
				if (crTable.Location.IndexOf(".") > 0)
					crTable.Location = crTable.Location.Substring(
						crTable.Location.LastIndexOf(".") + 1);
				else
					crTable.Location = crTable.Name;		
			}
			return true;
		}

		/// <summary>
		/// Builds one ConnectionInfo and applies it first to the main report's tables, then to each
		/// subreport found among the report objects, opened by name. Any failure returns false at
		/// once.
		/// </summary>
		private bool Logon(ReportDocument cr, string server, string db, string id, string pass)
		{
			ConnectionInfo ci = new ConnectionInfo();
			ci.ServerName = server;
			ci.DatabaseName = db;
			ci.UserID = id;
			ci.Password = pass;
			
			if (!ApplyLogon(cr, ci))
				return false;
			
			SubreportObject myReportObject;
			foreach(ReportObject ro in cr.ReportDefinition.ReportObjects) 
				if (ro.Kind == ReportObjectKind.SubreportObject) 
				{
					myReportObject = (SubreportObject)ro;
					if (!ApplyLogon(cr.OpenSubreport(myReportObject.SubreportName), ci))
						return false;
				}
			return true;
		} 
	}
}
