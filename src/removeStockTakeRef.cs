/*
 * Lists upload batch references from a stored procedure in a combo box and, after a Yes
 * confirmation, removes the chosen one with another stored procedure. Both commands share one
 * connection. getRefs fills the list on Load and again after each removal, and SetConnection opens
 * and closes the connection around the delete.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using cyriLix.StoredProcs;

namespace cyriLix
{
	/// <summary>
	/// Target state passed to SetConnection.
	/// </summary>
	public enum setConnection { Open, Closed }

	/// <summary>
	/// Summary description for removeStockTakeRef.
	/// </summary>
	public class removeStockTakeRef : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnRemoveUploadRef;
		private System.Windows.Forms.ComboBox cmbUploadReference;
		private System.Windows.Forms.Label label7;
		private dsUploadBatchRefs dsUploadBatchRefs1;
		public System.Data.SqlClient.SqlCommand cmdRemoveUploadBatchRef;
		private System.Data.SqlClient.SqlDataAdapter daUploadBatchRefs;
		private System.Data.SqlClient.SqlCommand cmdLstBatchRefs;
		private System.Data.SqlClient.SqlConnection conn;

		private System.ComponentModel.Container components = null;

		public removeStockTakeRef()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The combo is bound to dsUploadBatchRefs1._Table with BatchRef as both display and value
		/// member, so SelectedValue holds the BatchRef text.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnRemoveUploadRef = new System.Windows.Forms.Button();
			this.cmbUploadReference = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.dsUploadBatchRefs1 = new cyriLix.dsUploadBatchRefs();
			this.cmdRemoveUploadBatchRef = new System.Data.SqlClient.SqlCommand();
			this.daUploadBatchRefs = new System.Data.SqlClient.SqlDataAdapter();
			this.cmdLstBatchRefs = new System.Data.SqlClient.SqlCommand();
			this.conn = new System.Data.SqlClient.SqlConnection();
			((System.ComponentModel.ISupportInitialize)(this.dsUploadBatchRefs1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnRemoveUploadRef
			// 
			this.btnRemoveUploadRef.Location = new System.Drawing.Point(137, 48);
			this.btnRemoveUploadRef.Name = "btnRemoveUploadRef";
			this.btnRemoveUploadRef.Size = new System.Drawing.Size(70, 23);
			this.btnRemoveUploadRef.TabIndex = 2;
			this.btnRemoveUploadRef.Text = "Delete";
			this.btnRemoveUploadRef.Click += new System.EventHandler(this.btnRemoveUploadRef_Click);
			// 
			// cmbUploadReference
			// 
			this.cmbUploadReference.DataSource = this.dsUploadBatchRefs1._Table;
			this.cmbUploadReference.DisplayMember = "BatchRef";
			this.cmbUploadReference.Location = new System.Drawing.Point(137, 24);
			this.cmbUploadReference.Name = "cmbUploadReference";
			this.cmbUploadReference.Size = new System.Drawing.Size(158, 21);
			this.cmbUploadReference.TabIndex = 1;
			this.cmbUploadReference.ValueMember = "BatchRef";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(37, 24);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(98, 23);
			this.label7.TabIndex = 0;
			this.label7.Text = "Select Reference";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dsUploadBatchRefs1
			// 
			this.dsUploadBatchRefs1.DataSetName = "dsUploadBatchRefs";
			this.dsUploadBatchRefs1.Locale = new System.Globalization.CultureInfo("en-GB");
			// 
			// cmdRemoveUploadBatchRef
			// 
			this.cmdRemoveUploadBatchRef.CommandText = "dbo.[spRemoveUploadReference]";
			this.cmdRemoveUploadBatchRef.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdRemoveUploadBatchRef.Connection = this.conn;
			this.cmdRemoveUploadBatchRef.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			this.cmdRemoveUploadBatchRef.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Reference", System.Data.SqlDbType.NVarChar, 50));
			// 
			// daUploadBatchRefs
			// 
			this.daUploadBatchRefs.SelectCommand = this.cmdLstBatchRefs;
			// 
			// cmdLstBatchRefs
			// 
			this.cmdLstBatchRefs.CommandText = "dbo.[spLstUploadReferences]";
			this.cmdLstBatchRefs.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdLstBatchRefs.Connection = this.conn;
			this.cmdLstBatchRefs.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			// 
			// conn
			// 
			this.conn.ConnectionString = "workstation id=WORKSTATION01;packet size=4096;user id=<db-user>;initial catalog=I8" +
				"eposHO;persist security info=True;password=<db-password>";
			// 
			// removeStockTakeRef
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(344, 102);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.cmbUploadReference);
			this.Controls.Add(this.btnRemoveUploadRef);
			this.Name = "removeStockTakeRef";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Remove Stock Take Reference";
			this.Load += new System.EventHandler(this.removeStockTakeRef_Load);
			((System.ComponentModel.ISupportInitialize)(this.dsUploadBatchRefs1)).EndInit();
			this.ResumeLayout(false);

		}

		private void btnRemoveUploadRef_Click(object sender, System.EventArgs e)
		{
			string SelectedReference = null;
			try
			{
				// A SelectedValue that is not a string makes the cast throw, which leaves
				// SelectedReference null, so nothing is removed.
				SelectedReference=(string)cmbUploadReference.SelectedValue;
			}
			catch
			{}

			// A null or empty selection skips the dialog, and the delete runs only when the user
			// answers Yes.
			if (SelectedReference !=null && SelectedReference!="" 
				&& MessageBox.Show("Remove Reference '" + SelectedReference + "'. Are you sure ?"
				, "Remove Reference", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				cmdRemoveUploadBatchRef.Parameters[RemoveUploadReference.Params.Reference].Value = SelectedReference;
				
				// A count of zero or less, or a connection that did not open, is reported as a
				// failed removal; it depends on how many rows the procedure reports.
				int RowsAffected = 0;
				try
				{
					if (SetConnection(setConnection.Open))
						RowsAffected = cmdRemoveUploadBatchRef.ExecuteNonQuery();
				}
				finally
				{
					// Closed after the call, whether or not it threw.
					SetConnection(setConnection.Closed);
				}

				if(RowsAffected <= 0)
					MessageBox.Show("Removal of Reference '" + SelectedReference + "' failed", "Remove Reference", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				
				// The list is reloaded whether or not the removal succeeded.
				getRefs();
			}
		}

		/// <summary>
		/// Returns whether the shared connection ends in the requested state. Open is skipped when
		/// the connection is already open, and errors from Open or Close are swallowed, so the
		/// returned state is the only sign of failure.
		/// </summary>
		public bool SetConnection(setConnection RequiredState)
		{
			switch (RequiredState)
			{
				case setConnection.Open:
					if (cmdRemoveUploadBatchRef.Connection.State != ConnectionState.Open)
					{
						try
						{
							cmdRemoveUploadBatchRef.Connection.Open();
						}
						catch
						{}
					}
					return (cmdRemoveUploadBatchRef.Connection.State == ConnectionState.Open);
				case setConnection.Closed:
					try
					{
						cmdRemoveUploadBatchRef.Connection.Close();
					}
					catch
					{}
					return (cmdRemoveUploadBatchRef.Connection.State == ConnectionState.Closed);
				default:
					return false;
			}
		}

		/// <summary>
		/// The connection string is set through mainForm before each fill. Clear runs first so rows
		/// do not pile up across reloads, and the combo is disabled when the procedure returns no
		/// rows.
		/// </summary>
		private void getRefs()
		{
			mainForm.setConnectionString(conn);
			dsUploadBatchRefs1.Clear();
			daUploadBatchRefs.Fill(dsUploadBatchRefs1);
			cmbUploadReference.Enabled = dsUploadBatchRefs1._Table.Rows.Count > 0;
			
		}

		private void removeStockTakeRef_Load(object sender, System.EventArgs e)
		{
			getRefs();
		}

	}
}
