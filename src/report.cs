/*
 * Shows one Crystal report in a viewer that fills the window. The constructor stores the report
 * path and parameters, and the Load handler passes them, with the viewer, to Reporting.viewReport.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using lanveTra;

namespace cyriLix
{
	/// <summary>
	/// Summary description for report.
	/// </summary>
	public class report : System.Windows.Forms.Form
	{
		private string m_reportname;
		private Hashtable m_htParams;

		private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
		private System.ComponentModel.Container components = null;

		public report(string ReportName, Hashtable Params)
		{
			InitializeComponent();
			m_reportname = ReportName;
			m_htParams=Params;	
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(report));
			this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
			this.SuspendLayout();
			// 
			// crystalReportViewer1
			// 
			this.crystalReportViewer1.ActiveViewIndex = -1;
			this.crystalReportViewer1.DisplayGroupTree = false;
			this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
			this.crystalReportViewer1.Name = "crystalReportViewer1";
			this.crystalReportViewer1.ReportSource = null;
			this.crystalReportViewer1.Size = new System.Drawing.Size(692, 473);
			this.crystalReportViewer1.TabIndex = 0;
			// 
			// report
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(692, 473);
			this.Controls.Add(this.crystalReportViewer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "report";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "fenroza :: northwind traders :: report";
			this.Load += new System.EventHandler(this.report_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The report is loaded only while the form loads. On failure Reporting shows its own
		/// message box and the viewer gets no report.
		/// </summary>
		private void report_Load(object sender, System.EventArgs e)
		{
			Reporting reporter = new Reporting();
			reporter.viewReport(crystalReportViewer1, m_reportname, m_htParams);
		}
	}
}
