/*
 * Shows, in a read-only grid, every stock take result row that matches one item number, serial
 * number and disposition. The constructor stores the three keys and titles the grid with the item
 * and serial number. When the form loads, it configures the connection, runs a parameterised query
 * with the three keys, and binds the filled table to the grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using cyriLix.Tables;

namespace cyriLix
{
	/// <summary>
	/// Lists the single counts behind a MULTIPLE COUNT row of the stock take.
	/// </summary>
	public class BreakDown : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set once by the constructor and read only by BreakDown_Load.
		/// </summary>
		private string m_ItemNumber, m_SerialNumber, m_Disposition;
		private System.Windows.Forms.DataGrid dgCounts;
		/// <summary>
		/// Created with no connection string in InitializeComponent, so it cannot be used until
		/// BreakDown_Load configures it.
		/// </summary>
		private System.Data.SqlClient.SqlConnection conn;
		private System.ComponentModel.Container components = null;

		public BreakDown(string ItemNumber, string SerialNumber, string Disposition)
		{
			InitializeComponent();
			m_ItemNumber = ItemNumber;
			m_SerialNumber = SerialNumber;
			m_Disposition = Disposition;
			dgCounts.CaptionText = "Counts of Item " + ItemNumber + " Serial Number " + SerialNumber;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BreakDown));
			this.dgCounts = new System.Windows.Forms.DataGrid();
			this.conn = new System.Data.SqlClient.SqlConnection();
			((System.ComponentModel.ISupportInitialize)(this.dgCounts)).BeginInit();
			this.SuspendLayout();
			// 
			// dgCounts
			// 
			this.dgCounts.DataMember = "";
			this.dgCounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgCounts.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgCounts.Location = new System.Drawing.Point(0, 0);
			this.dgCounts.Name = "dgCounts";
			this.dgCounts.ReadOnly = true;
			this.dgCounts.Size = new System.Drawing.Size(520, 240);
			this.dgCounts.TabIndex = 0;
			// 
			// BreakDown
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 240);
			this.Controls.Add(this.dgCounts);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "BreakDown";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Multiple Count Break Down";
			this.Load += new System.EventHandler(this.BreakDown_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgCounts)).EndInit();
			this.ResumeLayout(false);

		}

		private void BreakDown_Load(object sender, System.EventArgs e)
		{
			// This must come before the fill, because the connection from InitializeComponent has
			// no connection string yet.
			mainForm.setConnectionString(conn);
			SqlCommand cmd = new SqlCommand("SELECT * FROM " + StockTakeResults.Name
				+ " WHERE " + StockTakeResults.FieldName.ItemNumber + " = @ItemNumber"
				+ " AND " + StockTakeResults.FieldName.SerialNumber + " = @SerialNumber"
				+ " AND " + DataTables.Parent.FieldName.Disposition + " = @Disposition", conn);
			// The sizes 7, 6 and 1 are the parameter lengths, and SqlClient cuts a longer value to
			// that length before sending it.
			cmd.Parameters.Add("@ItemNumber", SqlDbType.VarChar, 7).Value = m_ItemNumber;
			cmd.Parameters.Add("@SerialNumber", SqlDbType.VarChar, 6).Value = m_SerialNumber;
			cmd.Parameters.Add("@Disposition", SqlDbType.VarChar, 1).Value = m_Disposition;
			DataTable counts = new DataTable(StockTakeResults.Name);
			// The adapter opens the closed connection for the fill and closes it again. If no row
			// matches, the grid still shows the result's columns.
			new SqlDataAdapter(cmd).Fill(counts);
			dgCounts.DataSource = counts;
		}
	}
}
