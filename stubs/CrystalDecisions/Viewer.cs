// Stand-in for the Crystal Reports viewer control (CrystalDecisions.Windows.Forms): shows the
// report's text page (see Engine.cs) in a read-only text box, and nothing while ReportSource is null.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
	public class CrystalReportViewer : UserControl
	{
		private TextBox page = new TextBox();
		private object reportSource;
		public int ActiveViewIndex;
		public bool DisplayGroupTree;

		public CrystalReportViewer()
		{
			page.Multiline = true;
			page.ReadOnly = true;
			page.ScrollBars = ScrollBars.Both;
			page.Dock = DockStyle.Fill;
			Controls.Add(page);
		}

		public object ReportSource
		{
			get { return reportSource; }
			set
			{
				reportSource = value;
				ReportDocument document = value as ReportDocument;
				page.Text = document == null ? "" : document.Page();
			}
		}

		public void ShowFirstPage()
		{
			page.SelectionStart = 0;
			page.ScrollToCaret();
		}
	}
}
