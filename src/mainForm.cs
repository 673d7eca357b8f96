/*
 * Runs the main window, which has two tabs. Goods In lists handset receipts by reference and can
 * post or remove them. Stock Take shows batch items filtered by disposition and two analysis
 * codes, and lets the user set actual counts and apply adjustments. Every database call goes
 * through one connection, conn, which methods open for their work and then close. refreshData is
 * the shared reload path: it refills the upload batch refs, the stock take grid with its detail
 * boxes and breakdown button, and the goods-in references with their receipt grid. mbIsLoading
 * holds back the combo handlers while the analysis lists are rebuilt.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

using lanveTra;
using cyriLix.StoredProcs;
using cyriLix.DataTables;


namespace cyriLix
{
	public class mainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Fills dsRefNos1 from spReferenceNumbers, which is the list behind the goods-in reference
		/// combo.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter daRefNos;
		private System.Data.SqlClient.SqlCommand     sqlSelectCommand1;
		/// <summary>
		/// Every designer command and adapter here uses this connection, and so do the ad hoc
		/// commands, which borrow it. Its string is replaced in the constructor.
		/// </summary>
		private System.Data.SqlClient.SqlConnection  conn;
		private System.Windows.Forms.TabControl      tabControl1;
		private System.Windows.Forms.TabPage         tbHandSetReceipts;
		private System.Data.SqlClient.SqlDataAdapter daReceipt;
		private System.Data.SqlClient.SqlCommand     sqlSelectCommand2;
		private System.Data.SqlClient.SqlCommand     cmdRemoveReceipt;
		private System.Data.SqlClient.SqlCommand     cmdPostReceipt;
		private System.Windows.Forms.TabPage         tbStockTake;
		private System.Data.SqlClient.SqlCommand     cmdStockTakeInfo;
		/// <summary>
		/// Is true while getAnalysis1 or getAnalysis2 rebind the analysis combos. The
		/// SelectedIndexChanged handlers check it and skip the reload that rebinding would start.
		/// </summary>
		private bool                                 mbIsLoading = false;
		/// <summary>
		/// Holds the currency manager for the stock take table, so bindControls can detach
		/// RowChanged from it and attach it again.
		/// </summary>
		private System.Windows.Forms.BindingManagerBase bindingManager;
		/// <summary>
		/// A new DataSet is made on each getStockTake; its single result table becomes dtParent.
		/// </summary>
		private System.Data.DataSet dsBatchItems;
		private System.Data.DataSet dsAnalysis1;
		private System.Data.DataSet dsAnalysis2;
		/// <summary>
		/// Holds the 'Stock Items' table. The grid shows it, the detail boxes bind to it, and the
		/// apply, print and preview paths test its row count before doing anything.
		/// </summary>
		private System.Data.DataTable dtParent;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.GroupBox gbStockTakeResults;
		private dsRefNos dsRefNos1;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.Panel panel9;
		private System.Windows.Forms.GroupBox gbAdjustments;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbCostPrice;
		private System.Windows.Forms.TextBox tbRRP;
		private System.Windows.Forms.TextBox tbNewAdjustment;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbProposedAdj;
		private System.Windows.Forms.TextBox tbSerialnumber;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.TextBox tbItemNumber;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.DataGrid dgReceipts;
		private System.Windows.Forms.Button refresh;
		private System.Windows.Forms.Label lblSelectRef;
		private System.Windows.Forms.Button PostReceipt;
		private System.Windows.Forms.Button RemoveReceipt;
		private System.Windows.Forms.Button PrintProposedStockAdjustments;
		private System.Windows.Forms.Button ApplyStockAdjustments;
		private System.Data.SqlClient.SqlCommand cmdAdjustStock;
		private System.Data.SqlClient.SqlCommand cmdLstBatchRefs;
		private System.Data.SqlClient.SqlDataAdapter daUploadBatchRefs;
		private dsUploadBatchRefs dsUploadBatchRefs1;
		public System.Data.SqlClient.SqlCommand cmdRemoveUploadBatchRef;
		private System.Windows.Forms.ComboBox cmbGoodsInReferenceNumbers;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Panel pnlStockTake;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel11;
		private System.Windows.Forms.Panel pnlGrids;
		private System.Windows.Forms.Panel panel10;
		private System.Windows.Forms.DataGrid dgStockTakeResults;
		private System.Windows.Forms.GroupBox gbStockDisposition;
		private System.Windows.Forms.RadioButton rbS;
		private System.Windows.Forms.RadioButton rbD;
		private System.Windows.Forms.RadioButton rbW;
		private System.Windows.Forms.RadioButton rbF;
		private System.Windows.Forms.GroupBox gbAnalysisFilter;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox cmbAnalysis2;
		private System.Windows.Forms.ComboBox cmbAnalysis1;
		private lanveTra.dsReceipt dsReceipt1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.TextBox tbItemCount;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tbCountedQty;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tbExpectedQty;
		private System.Windows.Forms.Button btnShowBreakDown;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button RefreshStockTakeGrid;
		private System.Windows.Forms.CheckBox cbXupdateActual;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mnuFreeServerMemory;
		/// <summary>
		/// CheckAllowChanges keeps this in step with the breakdown button, so LockControls(true)
		/// can restore the button after the apply run.
		/// </summary>
		private bool mbMultiButtonEnabled = false;  // Allow the multibutton to be enabled.

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls, points conn at the configured database and, once the program is
		/// configured, runs spCleardown before the form loads.
		/// </summary>
		public mainForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			// On focus, Mono's DataGrid asks an empty list that allows new rows for row 0; this read-only grid adds none.
			dsReceipt1.spGetReceipt.DefaultView.AllowNew = false;

			// Must follow InitializeComponent, because it overwrites the connection string the
			// designer code set.
			setConnectionString(conn);

			// An unconfigured program has no database to clear down yet; Load opens the
			// Configuration dialog first.
			if (ConfigurationSettings.AppSettings[AppSettingKeys.Configured] == "Y")
				ClearDown();
		}

		/// <summary>
		/// Releases the designer component container and then lets the base form dispose its
		/// controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Connection/Command

		/// <summary>
		/// Builds a connection string from the Database, UserID, Password and Server settings. It
		/// is public, static and takes any SqlConnection, so it needs no form instance.
		/// </summary>
		public static void setConnectionString(SqlConnection connection)
		{
			string database = ConfigurationSettings.AppSettings[AppSettingKeys.Database];
			string user		= ConfigurationSettings.AppSettings[AppSettingKeys.UserID];
			string password	= ConfigurationSettings.AppSettings[AppSettingKeys.Password];
			string server	= ConfigurationSettings.AppSettings[AppSettingKeys.Server];
			
			// The values are joined as they are, and a missing setting leaves its key empty.
			// Connect Timeout is in seconds, so connecting may wait up to an hour.
			connection.ConnectionString = "database=" + database + ";user id=" + user + ";password=" + password + ";server=" + server + ";Connect Timeout=3600";
		}
		
		#endregion

		#region Batch/ItemHistory Data Caching Routines

		/// <summary>
		/// Runs spCleardown on conn and closes conn even if the procedure throws. conn must be
		/// closed on entry, because Open on an open connection throws, and an Open failure passes
		/// to the caller.
		/// </summary>
		private void ClearDown()
		{
			conn.Open();
			try
			{
				SqlCommand cmdCleardown = new SqlCommand();
				cmdCleardown.Connection = conn;
				cmdCleardown.CommandText = "EXECUTE spCleardown";
				cmdCleardown.ExecuteNonQuery();
			}
			finally
			{
				conn.Close();
			}
		}

		/*****************************************************************
		 * getUploadBatchRefs
		 * 
		 * WHAT IT DOES: 
		 * Gets Upload Batch References 
		 * *************************************************************/
		private void getUploadBatchRefs()
		{
			// Clearing before Fill keeps the new rows from being added on top of the previous
			// load.
			dsUploadBatchRefs1.Clear();
			daUploadBatchRefs.Fill(dsUploadBatchRefs1);
		}

		/// <summary>
		/// Reloads in a set order: batch refs, then the stock take grid and its bindings, then the
		/// goods-in references, which also reload the receipt grid. Each step runs even if an
		/// earlier one showed an error.
		/// </summary>
		private void refreshData()
		{
			Cursor = Cursors.WaitCursor;
			// Applying adjustments is allowed only while the Free (S) disposition filter is
			// selected.
			ApplyStockAdjustments.Enabled = rbS.Checked;
			//Update Combo 
			getUploadBatchRefs();
			getStockTake();
			getGoodsInReferences();
			Cursor=Cursors.Default;
		}

		/// <summary>
		/// Runs spGetBatchInfo with the current filters into a new DataSet and hides the internal
		/// columns. It then shows the table in the grid and rebinds the detail boxes. Errors are
		/// shown in a message box, and conn is closed on every path.
		/// </summary>
		private void getStockTake()
		{
			try
			{
				SqlDataAdapter adapter = new SqlDataAdapter();

				dsBatchItems = new DataSet();

				// '%' is kept only when no disposition button is checked. Since rbS starts
				// checked, 'S' is normally sent.
				string Disposition = "%";

				if (rbS.Checked) Disposition = "S";
				if (rbD.Checked) Disposition = "D";
				if (rbF.Checked) Disposition = "F";
				if (rbW.Checked) Disposition = "W";
				cmdStockTakeInfo.Parameters["@Disposition"].Value = Disposition;

				// With no selection an empty code is sent. In the analysis lists '' means 'Items
				// with No Analysis' and '%' means 'Everything'.
				string Analysis1 = "";
				if (cmbAnalysis1.SelectedIndex >= 0)
					Analysis1 = cmbAnalysis1.SelectedValue.ToString().Trim();

				string Analysis2 = "";
				if (cmbAnalysis2.SelectedIndex >= 0)
					Analysis2 = cmbAnalysis2.SelectedValue.ToString().Trim();

				cmdStockTakeInfo.Parameters["@Analysis1"].Value = Analysis1;
				cmdStockTakeInfo.Parameters["@Analysis2"].Value = Analysis2;

				adapter.SelectCommand = cmdStockTakeInfo;
				// conn may already be open from an earlier step, and a second Open would throw.
				if (conn.State == ConnectionState.Closed)
					conn.Open();

				adapter.Fill(dsBatchItems);
			
				// Fill names the first result set 'Table'. It is renamed here, and the rest of the
				// form reaches it through dtParent.
				dsBatchItems.Tables["Table"].TableName = "Stock Items";
				dtParent = dsBatchItems.Tables["Stock Items"];

				//Hide fields that are not required
				dtParent.Columns["RRP"].ColumnMapping = System.Data.MappingType.Hidden;
				// Hidden columns stay in each row, so the bindings, the breakdown button and
				// UpdateQty can still read them while the grid leaves them out.
				dtParent.Columns["AverageCostPrice"].ColumnMapping = System.Data.MappingType.Hidden;
				dtParent.Columns["Disposition"].ColumnMapping = System.Data.MappingType.Hidden;
				dtParent.Columns["TimesCounted"].ColumnMapping = System.Data.MappingType.Hidden;
				dtParent.Columns["SeriallyTracked"].ColumnMapping = System.Data.MappingType.Hidden;
				dtParent.Columns["BatchRef"].ColumnMapping = System.Data.MappingType.Hidden;
				dtParent.Columns["ANAL1"].ColumnMapping = System.Data.MappingType.Hidden;
				dtParent.Columns["ANAL2"].ColumnMapping = System.Data.MappingType.Hidden;
				dtParent.Columns["srrp"].ColumnMapping = System.Data.MappingType.Hidden;

				// On focus, Mono's DataGrid asks an empty list that allows new rows for row 0; this read-only grid adds none.
				dtParent.DefaultView.AllowNew = false;

				// The grid is bound before bindControls, which selects row 0 and looks up the
				// binding manager for this same data source.
				dgStockTakeResults.DataSource = dtParent;

				//Record row count
				tbItemCount.Text = dtParent.Rows.Count.ToString();
				// bindControls runs before CheckAllowChanges, because the breakdown test reads the
				// current row that binding sets.
				bindControls();

				CheckAllowChanges();
			}
			catch (Exception ex)
			{
				// A missing column or a failed query lands here. The grid then keeps whatever it
				// showed before.
				MessageBox.Show("The following error occurred:\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Loads the first analysis list only when the combo has at most one item, so later calls
		/// leave a loaded list alone. It then builds the second list for the new selection.
		/// </summary>
		private void getAnalysis1()
		{
			if (cmbAnalysis1.Items.Count <= 1)
			{
				mbIsLoading = true;
				// The command uses conn. Fill opens a closed connection for the fill and closes it
				// again.
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = cmdStockTakeInfo.Connection;
				cmd.CommandText = "EXECUTE spGetAnalysisCode1";
				SqlDataAdapter adapter = new SqlDataAdapter();
				adapter.SelectCommand = cmd;
				dsAnalysis1 = new DataSet();
				adapter.Fill(dsAnalysis1, "AnalCode");
				
				// Both extra rows go in at index 0. Inserting 'Everything' and then 'Items with No
				// Analysis' gives the order 'Items with No Analysis', 'Everything', then the
				// fetched codes.
				DataRow newR = dsAnalysis1.Tables[0].NewRow();
				newR["AnalysisDescription"] = "Everything";
				newR["AnalysisCode"] = "%";
				dsAnalysis1.Tables[0].Rows.InsertAt(newR, 0);

				newR = dsAnalysis1.Tables[0].NewRow();
				newR["AnalysisDescription"] = "Items with No Analysis";
				newR["AnalysisCode"] = "";
				dsAnalysis1.Tables[0].Rows.InsertAt(newR, 0);
	
				// Setting DataSource selects the first row and raises SelectedIndexChanged.
				// mbIsLoading keeps that event from reloading the grid.
				cmbAnalysis1.DataSource = dsAnalysis1.Tables["AnalCode"];
				cmbAnalysis1.DisplayMember = "AnalysisDescription";
				cmbAnalysis1.ValueMember = "AnalysisCode";
				// getAnalysis2 reads cmbAnalysis1.SelectedValue, so it must run after the binding
				// above.
				getAnalysis2();
				mbIsLoading = false;
			}
		}

		/// <summary>
		/// Enables or disables the stock take panels around the apply run. The breakdown button is
		/// switched off first and comes back only on unlock, and only when the last checked row had
		/// multiple counts.
		/// </summary>
		private void LockControls(bool bEnabled)
		{
			groupBox1.Enabled = bEnabled;
			gbStockDisposition.Enabled = bEnabled;
			gbAnalysisFilter.Enabled = bEnabled;
			groupBox3.Enabled = bEnabled;
			gbAdjustments.Enabled = bEnabled;
			btnShowBreakDown.Enabled = false;

			if (bEnabled && mbMultiButtonEnabled)
				this.btnShowBreakDown.Enabled = true;
		}

		/// <summary>
		/// Rebuilds the second analysis list for the first list's current value. It needs
		/// cmbAnalysis1 bound with a selection, because it calls ToString on SelectedValue.
		/// </summary>
		private void getAnalysis2()
		{
			mbIsLoading = true;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cmdStockTakeInfo.Connection;
			
			string Anal1 = "%";
			// An empty first code ('Items with No Analysis') is sent as '%'.
			if (cmbAnalysis1.SelectedValue.ToString() != "")
				Anal1 = cmbAnalysis1.SelectedValue.ToString();
			
			cmd.CommandText = "EXECUTE spGetAnalysisCode2 @Analysis1";
			cmd.Parameters.Add("@Analysis1", Anal1);
			
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = cmd;
			dsAnalysis2 = new DataSet();
			adapter.Fill(dsAnalysis2);

			// The rows are inserted in the opposite order to getAnalysis1. 'Items with No
			// Analysis' goes in first and 'Everything' then lands on top, so binding selects '%'.
			DataRow newR = dsAnalysis2.Tables[0].NewRow();
			newR["AnalysisDescription"] = "Items with No Analysis";
			newR["AnalysisCode"] = "";
			dsAnalysis2.Tables[0].Rows.InsertAt(newR,0);
	
			newR = dsAnalysis2.Tables[0].NewRow();
			newR["AnalysisDescription"] = "Everything";
			newR["AnalysisCode"] = "%";
			dsAnalysis2.Tables[0].Rows.InsertAt(newR,0);

			cmbAnalysis2.DataSource = dsAnalysis2.Tables[0];
			cmbAnalysis2.DisplayMember = "AnalysisDescription";
			cmbAnalysis2.ValueMember = "AnalysisCode";
			mbIsLoading = false;
		}

		/// <summary>
		/// Binds the detail text boxes to the current grid row. Adding a binding to a text box that
		/// already has one for "Text" throws. The catch checks for "binding" in the message,
		/// clears every box, and calls itself again to bind fresh.
		/// </summary>
		private void bindControls()
		{
			try
			{
				dgStockTakeResults.Select(0);   // Default to first row.
				// The form's BindingContext returns one manager for dtParent, shared by the grid
				// and the text boxes, so they all follow the same row.
				bindingManager = this.BindingContext[dgStockTakeResults.DataSource];
				// The PositionChanged handler is attached once a manager (the retry below binds the
				// same one again), so moving the grid row keeps the detail boxes and the breakdown
				// button in step.
				bindingManager.PositionChanged -= new System.EventHandler(RowChanged);
				bindingManager.PositionChanged += new System.EventHandler(RowChanged);				

				// Each binding names dtParent, the same object as the grid's DataSource, so the
				// boxes use the manager taken above.
				tbItemNumber.DataBindings.Add("Text",dtParent,DataTables.Parent.FieldName.ItemNumber);
				tbDescription.DataBindings.Add("Text",dtParent,DataTables.Parent.FieldName.Description);
				tbProposedAdj.DataBindings.Add("Text",dtParent,DataTables.Parent.FieldName.ProposedAdjustment);
				tbNewAdjustment.DataBindings.Add("Text",dtParent,DataTables.Parent.FieldName.NewAdjustment);
				tbCostPrice.DataBindings.Add("Text",dtParent,DataTables.Parent.FieldName.AvgCostPrice);
				tbRRP.DataBindings.Add("Text",dtParent,DataTables.Parent.FieldName.RRP);
				tbSerialnumber.DataBindings.Add("Text",dtParent,DataTables.Parent.FieldName.SerialNumber);
				tbCountedQty.DataBindings.Add("Text",dtParent,"CountedQty");
				tbExpectedQty.DataBindings.Add("Text",dtParent,"ExpectedQty");
			}
			catch (Exception e)
			{
				// IndexOf has to be greater than 0, so a message that starts with "binding" does
				// not match and the exception is swallowed without rebinding.
				if (e.Message.IndexOf("binding") > 0)
				{
					tbItemNumber.DataBindings.Clear();
					tbDescription.DataBindings.Clear();
					tbProposedAdj.DataBindings.Clear();
					tbNewAdjustment.DataBindings.Clear();
					tbCostPrice.DataBindings.Clear();
					tbRRP.DataBindings.Clear();
					tbSerialnumber.DataBindings.Clear();
					tbCountedQty.DataBindings.Clear();
					tbExpectedQty.DataBindings.Clear();
					// With every box cleared, the second pass adds its bindings to empty
					// collections.
					bindControls();
				}
			}
		}
		
		/// <summary>
		/// Reloads the goods-in references and enables the combo and both buttons only when at
		/// least one reference exists. It then reloads the receipt grid for the selected reference.
		/// </summary>
		private void getGoodsInReferences()
		{
			dsRefNos1.Clear();
			daRefNos.Fill(dsRefNos1);
			bool haveRefs = dsRefNos1.dbo_spReferenceNumbers.Rows.Count > 0;
			cmbGoodsInReferenceNumbers.Enabled	= haveRefs;
			RemoveReceipt.Enabled				= haveRefs;
			PostReceipt.Enabled					= haveRefs;
			// With no references the combo has no SelectedValue, and getReceipt empties the
			// receipt data.
			getReceipt();
		}
			
		/// <summary>
		/// Fills the receipt grid for the selected reference through spGetReceipt. With no
		/// selection it clears the data and leaves the grid bound.
		/// </summary>
		private void getReceipt()
		{
			if (cmbGoodsInReferenceNumbers.SelectedValue != null)
			{
				daReceipt.SelectCommand.Parameters[GetReceipt.Params.ReferenceNumber].Value = cmbGoodsInReferenceNumbers.SelectedValue;
				// Mono's read-only DataGrid misses rows filled in while it is bound, so the grid is
				// bound again after the fill.
				dgReceipts.DataSource = null;
				dsReceipt1.Clear();
				daReceipt.Fill(dsReceipt1);
				dgReceipts.DataSource = dsReceipt1.spGetReceipt;
			}
			else dsReceipt1.Clear();
		}

		#endregion

		#region Connection State

		/// <summary>
		/// Tries to put conn in the requested state, swallows any exception, and reports whether it
		/// got there. Callers test the result instead of catching. Any other enum value returns
		/// false without touching conn.
		/// </summary>
		public bool SetConnection(setConnection RequiredState)
		{
			switch (RequiredState)
			{
				case setConnection.Open:
					// Skipping Open on an open connection avoids the exception a second Open
					// throws.
					if (conn.State != ConnectionState.Open)
					{
						try{conn.Open();}
						catch {}
					}
					return conn.State == ConnectionState.Open;
				case setConnection.Closed:
					try{conn.Close();}
					catch {}
					return conn.State == ConnectionState.Closed;
				default:
					return false;
			}
		}
		#endregion

		#region Stock Adjustment Routine

		/// <summary>
		/// Returns true only when the stock take procedure ran; a failure is shown to the user.
		/// </summary>
		private bool applyStockAdjustments()
		{
			bool applied = false;
			Cursor = Cursors.WaitCursor;
			SetConnection(setConnection.Open);
			
			// Unlike getStockTake, this defaults to 'S' rather than '%'.
			string Disposition = "S";
			if (rbS.Checked) Disposition = "S";
			if (rbD.Checked) Disposition = "D";
			if (rbW.Checked) Disposition = "W";
			if (rbF.Checked) Disposition = "F";

			// Unselected analysis combos send '%' here, not the empty string getStockTake sends.
			string Analysis1 = "%";
			if (cmbAnalysis1.SelectedIndex >= 0)
				Analysis1 = cmbAnalysis1.SelectedValue.ToString().Trim();

			string Analysis2 = "%";
			if (cmbAnalysis2.SelectedIndex >= 0)
				Analysis2 = cmbAnalysis2.SelectedValue.ToString().Trim();

			try
			{
				SqlCommand cmd = new SqlCommand();
				// Allows the apply procedure up to an hour; the SqlCommand default is 30 seconds.
				cmd.CommandTimeout = 3600;
				cmd.Connection = conn;
				cmd.CommandText = "EXECUTE CG01_Epos_Tools_ApplyStockTake @Disposition, @Analysis1, @Analysis2 ";
				cmd.Parameters.Add("@Disposition", Disposition);
				cmd.Parameters.Add("@Analysis1",Analysis1);
				cmd.Parameters.Add("@Analysis2",Analysis2);
				cmd.ExecuteNonQuery();
				applied = true;
			}
			catch (Exception ex)
			{
				// A failure, a connection that did not open among them, is shown, and the caller
				// does not report "Adjustments applied.".
				System.Console.WriteLine(ex.Message);
				MessageBox.Show("The following error occurred:\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// SetConnection swallows close errors, so the cursor is still restored and the result
			// returned.
			SetConnection(setConnection.Closed);

			Cursor = Cursors.Default;
			return applied;
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(mainForm));
			this.daRefNos = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.conn = new System.Data.SqlClient.SqlConnection();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tbHandSetReceipts = new System.Windows.Forms.TabPage();
			this.dgReceipts = new System.Windows.Forms.DataGrid();
			this.dsReceipt1 = new lanveTra.dsReceipt();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblSelectRef = new System.Windows.Forms.Label();
			this.refresh = new System.Windows.Forms.Button();
			this.cmbGoodsInReferenceNumbers = new System.Windows.Forms.ComboBox();
			this.dsRefNos1 = new cyriLix.dsRefNos();
			this.panel1 = new System.Windows.Forms.Panel();
			this.RemoveReceipt = new System.Windows.Forms.Button();
			this.PostReceipt = new System.Windows.Forms.Button();
			this.tbStockTake = new System.Windows.Forms.TabPage();
			this.panel4 = new System.Windows.Forms.Panel();
			this.gbStockTakeResults = new System.Windows.Forms.GroupBox();
			this.pnlStockTake = new System.Windows.Forms.Panel();
			this.pnlGrids = new System.Windows.Forms.Panel();
			this.panel10 = new System.Windows.Forms.Panel();
			this.dgStockTakeResults = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel11 = new System.Windows.Forms.Panel();
			this.gbAnalysisFilter = new System.Windows.Forms.GroupBox();
			this.cmbAnalysis1 = new System.Windows.Forms.ComboBox();
			this.cmbAnalysis2 = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.gbStockDisposition = new System.Windows.Forms.GroupBox();
			this.rbF = new System.Windows.Forms.RadioButton();
			this.rbW = new System.Windows.Forms.RadioButton();
			this.rbD = new System.Windows.Forms.RadioButton();
			this.rbS = new System.Windows.Forms.RadioButton();
			this.panel5 = new System.Windows.Forms.Panel();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cbXupdateActual = new System.Windows.Forms.CheckBox();
			this.RefreshStockTakeGrid = new System.Windows.Forms.Button();
			this.btnShowBreakDown = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.tbItemCount = new System.Windows.Forms.TextBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel9 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ApplyStockAdjustments = new System.Windows.Forms.Button();
			this.PrintProposedStockAdjustments = new System.Windows.Forms.Button();
			this.panel8 = new System.Windows.Forms.Panel();
			this.gbAdjustments = new System.Windows.Forms.GroupBox();
			this.tbExpectedQty = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbCountedQty = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.tbCostPrice = new System.Windows.Forms.TextBox();
			this.tbRRP = new System.Windows.Forms.TextBox();
			this.tbNewAdjustment = new System.Windows.Forms.TextBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbProposedAdj = new System.Windows.Forms.TextBox();
			this.tbSerialnumber = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.tbItemNumber = new System.Windows.Forms.TextBox();
			this.dsUploadBatchRefs1 = new cyriLix.dsUploadBatchRefs();
			this.daReceipt = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlSelectCommand2 = new System.Data.SqlClient.SqlCommand();
			this.cmdRemoveReceipt = new System.Data.SqlClient.SqlCommand();
			this.cmdPostReceipt = new System.Data.SqlClient.SqlCommand();
			this.cmdStockTakeInfo = new System.Data.SqlClient.SqlCommand();
			this.cmdAdjustStock = new System.Data.SqlClient.SqlCommand();
			this.cmdLstBatchRefs = new System.Data.SqlClient.SqlCommand();
			this.daUploadBatchRefs = new System.Data.SqlClient.SqlDataAdapter();
			this.cmdRemoveUploadBatchRef = new System.Data.SqlClient.SqlCommand();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuFreeServerMemory = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.tabControl1.SuspendLayout();
			this.tbHandSetReceipts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgReceipts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsReceipt1)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dsRefNos1)).BeginInit();
			this.panel1.SuspendLayout();
			this.tbStockTake.SuspendLayout();
			this.panel4.SuspendLayout();
			this.gbStockTakeResults.SuspendLayout();
			this.pnlStockTake.SuspendLayout();
			this.pnlGrids.SuspendLayout();
			this.panel10.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgStockTakeResults)).BeginInit();
			this.panel11.SuspendLayout();
			this.gbAnalysisFilter.SuspendLayout();
			this.gbStockDisposition.SuspendLayout();
			this.panel5.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel9.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel8.SuspendLayout();
			this.gbAdjustments.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dsUploadBatchRefs1)).BeginInit();
			this.SuspendLayout();
			// 
			// daRefNos
			// 
			this.daRefNos.SelectCommand = this.sqlSelectCommand1;
			this.daRefNos.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																							   new System.Data.Common.DataTableMapping("Table", "dbo_spReferenceNumbers", new System.Data.Common.DataColumnMapping[] {
																																													   new System.Data.Common.DataColumnMapping("ReferenceNumber", "ReferenceNumber")})});
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "dbo.[spReferenceNumbers]";
			this.sqlSelectCommand1.CommandType = System.Data.CommandType.StoredProcedure;
			this.sqlSelectCommand1.Connection = this.conn;
			this.sqlSelectCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			// 
			// conn
			// 
			this.conn.ConnectionString = "workstation id=WORKSTATION01;packet size=4096;user id=<db-user>;initial catalog=I8e" +
				"poHO;persist security info=True;password=<password>";
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tbHandSetReceipts,
																					  this.tbStockTake});
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(792, 545);
			this.tabControl1.TabIndex = 1;
			// 
			// tbHandSetReceipts
			// 
			this.tbHandSetReceipts.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.dgReceipts,
																							this.panel2,
																							this.panel1});
			this.tbHandSetReceipts.Location = new System.Drawing.Point(4, 22);
			this.tbHandSetReceipts.Name = "tbHandSetReceipts";
			this.tbHandSetReceipts.Size = new System.Drawing.Size(784, 519);
			this.tbHandSetReceipts.TabIndex = 0;
			this.tbHandSetReceipts.Text = "Goods In";
			// 
			// dgReceipts
			// 
			this.dgReceipts.DataMember = "";
			this.dgReceipts.DataSource = this.dsReceipt1.spGetReceipt;
			this.dgReceipts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgReceipts.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgReceipts.Location = new System.Drawing.Point(0, 56);
			this.dgReceipts.Name = "dgReceipts";
			this.dgReceipts.ReadOnly = true;
			this.dgReceipts.Size = new System.Drawing.Size(784, 415);
			this.dgReceipts.TabIndex = 9;
			// 
			// dsReceipt1
			// 
			this.dsReceipt1.DataSetName = "dsReceipt";
			this.dsReceipt1.Locale = new System.Globalization.CultureInfo("en-GB");
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lblSelectRef,
																				 this.refresh,
																				 this.cmbGoodsInReferenceNumbers});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(784, 56);
			this.panel2.TabIndex = 7;
			// 
			// lblSelectRef
			// 
			this.lblSelectRef.Location = new System.Drawing.Point(72, 17);
			this.lblSelectRef.Name = "lblSelectRef";
			this.lblSelectRef.Size = new System.Drawing.Size(264, 23);
			this.lblSelectRef.TabIndex = 7;
			this.lblSelectRef.Text = "Select Goods In Reference";
			this.lblSelectRef.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// refresh
			// 
			this.refresh.Location = new System.Drawing.Point(536, 17);
			this.refresh.Name = "refresh";
			this.refresh.Size = new System.Drawing.Size(56, 23);
			this.refresh.TabIndex = 6;
			this.refresh.Text = "&Refresh";
			this.refresh.Click += new System.EventHandler(this.refresh_Click);
			// 
			// cmbGoodsInReferenceNumbers
			// 
			this.cmbGoodsInReferenceNumbers.DataSource = this.dsRefNos1.dbo_spReferenceNumbers;
			this.cmbGoodsInReferenceNumbers.DisplayMember = "ReferenceNo";
			this.cmbGoodsInReferenceNumbers.Location = new System.Drawing.Point(344, 18);
			this.cmbGoodsInReferenceNumbers.Name = "cmbGoodsInReferenceNumbers";
			this.cmbGoodsInReferenceNumbers.Size = new System.Drawing.Size(184, 21);
			this.cmbGoodsInReferenceNumbers.TabIndex = 5;
			this.cmbGoodsInReferenceNumbers.ValueMember = "ReferenceNo";
			this.cmbGoodsInReferenceNumbers.SelectedIndexChanged += new System.EventHandler(this.cmbReferenceNumbers_SelectedIndexChanged);
			// 
			// dsRefNos1
			// 
			this.dsRefNos1.DataSetName = "dsRefNos";
			this.dsRefNos1.Locale = new System.Globalization.CultureInfo("en-GB");
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.RemoveReceipt,
																				 this.PostReceipt});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 471);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(784, 48);
			this.panel1.TabIndex = 6;
			// 
			// RemoveReceipt
			// 
			this.RemoveReceipt.Location = new System.Drawing.Point(404, 13);
			this.RemoveReceipt.Name = "RemoveReceipt";
			this.RemoveReceipt.Size = new System.Drawing.Size(200, 23);
			this.RemoveReceipt.TabIndex = 11;
			this.RemoveReceipt.Text = "Re&move Receipt";
			this.RemoveReceipt.Click += new System.EventHandler(this.RemoveReceipt_Click);
			// 
			// PostReceipt
			// 
			this.PostReceipt.Location = new System.Drawing.Point(180, 13);
			this.PostReceipt.Name = "PostReceipt";
			this.PostReceipt.Size = new System.Drawing.Size(200, 23);
			this.PostReceipt.TabIndex = 10;
			this.PostReceipt.Text = "&Post Receipt";
			this.PostReceipt.Click += new System.EventHandler(this.PostReceipt_Click);
			// 
			// tbStockTake
			// 
			this.tbStockTake.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.panel4,
																					  this.splitter1,
																					  this.panel3});
			this.tbStockTake.Location = new System.Drawing.Point(4, 22);
			this.tbStockTake.Name = "tbStockTake";
			this.tbStockTake.Size = new System.Drawing.Size(784, 519);
			this.tbStockTake.TabIndex = 1;
			this.tbStockTake.Text = "Stock Take";
			// 
			// panel4
			// 
			this.panel4.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.gbStockTakeResults});
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.DockPadding.All = 4;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(784, 292);
			this.panel4.TabIndex = 5;
			// 
			// gbStockTakeResults
			// 
			this.gbStockTakeResults.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.pnlStockTake});
			this.gbStockTakeResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbStockTakeResults.Location = new System.Drawing.Point(4, 4);
			this.gbStockTakeResults.Name = "gbStockTakeResults";
			this.gbStockTakeResults.Size = new System.Drawing.Size(776, 284);
			this.gbStockTakeResults.TabIndex = 1;
			this.gbStockTakeResults.TabStop = false;
			this.gbStockTakeResults.Text = "Stock Take";
			// 
			// pnlStockTake
			// 
			this.pnlStockTake.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.pnlGrids,
																					   this.panel11,
																					   this.panel5});
			this.pnlStockTake.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlStockTake.Location = new System.Drawing.Point(3, 16);
			this.pnlStockTake.Name = "pnlStockTake";
			this.pnlStockTake.Size = new System.Drawing.Size(770, 265);
			this.pnlStockTake.TabIndex = 7;
			// 
			// pnlGrids
			// 
			this.pnlGrids.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.panel10});
			this.pnlGrids.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlGrids.Location = new System.Drawing.Point(0, 64);
			this.pnlGrids.Name = "pnlGrids";
			this.pnlGrids.Size = new System.Drawing.Size(770, 145);
			this.pnlGrids.TabIndex = 8;
			// 
			// panel10
			// 
			this.panel10.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.dgStockTakeResults,
																				  this.groupBox2});
			this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel10.Location = new System.Drawing.Point(0, 0);
			this.panel10.Name = "panel10";
			this.panel10.Size = new System.Drawing.Size(770, 145);
			this.panel10.TabIndex = 6;
			// 
			// dgStockTakeResults
			// 
			this.dgStockTakeResults.CaptionText = "Batch Stock Take Items";
			this.dgStockTakeResults.DataMember = "";
			this.dgStockTakeResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgStockTakeResults.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgStockTakeResults.Location = new System.Drawing.Point(0, 0);
			this.dgStockTakeResults.Name = "dgStockTakeResults";
			this.dgStockTakeResults.ReadOnly = true;
			this.dgStockTakeResults.Size = new System.Drawing.Size(770, 145);
			this.dgStockTakeResults.TabIndex = 2;
			this.dgStockTakeResults.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																											this.dataGridTableStyle1});
			this.dgStockTakeResults.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dgStockTakeResults_Navigate);
			this.dgStockTakeResults.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgStockTakeResults_MouseUp);
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dgStockTakeResults;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn1});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "";
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.MappingName = "";
			this.dataGridTextBoxColumn1.Width = 75;
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(360, 168);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(200, 32);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Refresh";
			// 
			// panel11
			// 
			this.panel11.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.gbAnalysisFilter,
																				  this.gbStockDisposition});
			this.panel11.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel11.Location = new System.Drawing.Point(0, 0);
			this.panel11.Name = "panel11";
			this.panel11.Size = new System.Drawing.Size(770, 64);
			this.panel11.TabIndex = 7;
			// 
			// gbAnalysisFilter
			// 
			this.gbAnalysisFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbAnalysisFilter.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.cmbAnalysis1,
																							this.cmbAnalysis2,
																							this.label9,
																							this.label8});
			this.gbAnalysisFilter.Location = new System.Drawing.Point(328, 8);
			this.gbAnalysisFilter.Name = "gbAnalysisFilter";
			this.gbAnalysisFilter.Size = new System.Drawing.Size(432, 48);
			this.gbAnalysisFilter.TabIndex = 1;
			this.gbAnalysisFilter.TabStop = false;
			this.gbAnalysisFilter.Text = "Analysis Filter";
			// 
			// cmbAnalysis1
			// 
			this.cmbAnalysis1.DisplayMember = "AnalysisItem.Description";
			this.cmbAnalysis1.Location = new System.Drawing.Point(32, 16);
			this.cmbAnalysis1.Name = "cmbAnalysis1";
			this.cmbAnalysis1.Size = new System.Drawing.Size(176, 21);
			this.cmbAnalysis1.TabIndex = 4;
			this.cmbAnalysis1.Text = "comboBox1";
			this.cmbAnalysis1.SelectedIndexChanged += new System.EventHandler(this.cmbAnalysis1_SelectedIndexChanged);
			// 
			// cmbAnalysis2
			// 
			this.cmbAnalysis2.Location = new System.Drawing.Point(248, 16);
			this.cmbAnalysis2.Name = "cmbAnalysis2";
			this.cmbAnalysis2.Size = new System.Drawing.Size(176, 21);
			this.cmbAnalysis2.TabIndex = 3;
			this.cmbAnalysis2.Text = "comboBox2";
			this.cmbAnalysis2.SelectedIndexChanged += new System.EventHandler(this.cmbAnalysis2_SelectedIndexChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(232, 16);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(8, 23);
			this.label9.TabIndex = 1;
			this.label9.Text = "2";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(16, 15);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(8, 23);
			this.label8.TabIndex = 0;
			this.label8.Text = "1";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gbStockDisposition
			// 
			this.gbStockDisposition.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.rbF,
																							 this.rbW,
																							 this.rbD,
																							 this.rbS});
			this.gbStockDisposition.Location = new System.Drawing.Point(8, 8);
			this.gbStockDisposition.Name = "gbStockDisposition";
			this.gbStockDisposition.Size = new System.Drawing.Size(280, 48);
			this.gbStockDisposition.TabIndex = 0;
			this.gbStockDisposition.TabStop = false;
			this.gbStockDisposition.Text = "Stock Disposition Filter";
			// 
			// rbF
			// 
			this.rbF.Enabled = false;
			this.rbF.Location = new System.Drawing.Point(216, 16);
			this.rbF.Name = "rbF";
			this.rbF.Size = new System.Drawing.Size(56, 24);
			this.rbF.TabIndex = 3;
			this.rbF.Text = "Faulty";
			this.rbF.CheckedChanged += new System.EventHandler(this.StockDispositionFilterChanged);
			// 
			// rbW
			// 
			this.rbW.Enabled = false;
			this.rbW.Location = new System.Drawing.Point(136, 16);
			this.rbW.Name = "rbW";
			this.rbW.Size = new System.Drawing.Size(88, 24);
			this.rbW.TabIndex = 2;
			this.rbW.Text = "12 Week";
			this.rbW.CheckedChanged += new System.EventHandler(this.StockDispositionFilterChanged);
			// 
			// rbD
			// 
			this.rbD.Enabled = false;
			this.rbD.Location = new System.Drawing.Point(72, 16);
			this.rbD.Name = "rbD";
			this.rbD.Size = new System.Drawing.Size(80, 24);
			this.rbD.TabIndex = 1;
			this.rbD.Text = "28 Day";
			this.rbD.CheckedChanged += new System.EventHandler(this.StockDispositionFilterChanged);
			// 
			// rbS
			// 
			this.rbS.Checked = true;
			this.rbS.Location = new System.Drawing.Point(16, 16);
			this.rbS.Name = "rbS";
			this.rbS.Size = new System.Drawing.Size(64, 24);
			this.rbS.TabIndex = 0;
			this.rbS.TabStop = true;
			this.rbS.Text = "Free";
			this.rbS.CheckedChanged += new System.EventHandler(this.StockDispositionFilterChanged);
			// 
			// panel5
			// 
			this.panel5.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.groupBox3,
																				 this.btnShowBreakDown,
																				 this.label7,
																				 this.tbItemCount});
			this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel5.Location = new System.Drawing.Point(0, 209);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(770, 56);
			this.panel5.TabIndex = 6;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.cbXupdateActual,
																					this.RefreshStockTakeGrid});
			this.groupBox3.Location = new System.Drawing.Point(200, 6);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(368, 40);
			this.groupBox3.TabIndex = 9;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Data";
			this.groupBox3.Enter += new System.EventHandler(this.groupBox3_Enter);
			// 
			// cbXupdateActual
			// 
			this.cbXupdateActual.Checked = true;
			this.cbXupdateActual.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbXupdateActual.Location = new System.Drawing.Point(200, 12);
			this.cbXupdateActual.Name = "cbXupdateActual";
			this.cbXupdateActual.Size = new System.Drawing.Size(160, 24);
			this.cbXupdateActual.TabIndex = 7;
			this.cbXupdateActual.Text = "Update \'ActualQty\' Count";
			// 
			// RefreshStockTakeGrid
			// 
			this.RefreshStockTakeGrid.Location = new System.Drawing.Point(40, 12);
			this.RefreshStockTakeGrid.Name = "RefreshStockTakeGrid";
			this.RefreshStockTakeGrid.Size = new System.Drawing.Size(144, 23);
			this.RefreshStockTakeGrid.TabIndex = 6;
			this.RefreshStockTakeGrid.Text = "&Refresh";
			this.RefreshStockTakeGrid.Click += new System.EventHandler(this.RefreshStockTakeGrid_Click);
			// 
			// btnShowBreakDown
			// 
			this.btnShowBreakDown.Location = new System.Drawing.Point(576, 17);
			this.btnShowBreakDown.Name = "btnShowBreakDown";
			this.btnShowBreakDown.Size = new System.Drawing.Size(184, 23);
			this.btnShowBreakDown.TabIndex = 8;
			this.btnShowBreakDown.Text = "Show Multiple Count Break Down";
			this.btnShowBreakDown.Click += new System.EventHandler(this.btnShowBreakDown_Click);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 17);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 23);
			this.label7.TabIndex = 7;
			this.label7.Text = "Items Listed";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbItemCount
			// 
			this.tbItemCount.Enabled = false;
			this.tbItemCount.Location = new System.Drawing.Point(88, 18);
			this.tbItemCount.Name = "tbItemCount";
			this.tbItemCount.TabIndex = 6;
			this.tbItemCount.Text = "";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 292);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(784, 3);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.panel9,
																				 this.panel8});
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.DockPadding.All = 4;
			this.panel3.Location = new System.Drawing.Point(0, 295);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(784, 224);
			this.panel3.TabIndex = 3;
			// 
			// panel9
			// 
			this.panel9.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.groupBox1});
			this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel9.DockPadding.All = 3;
			this.panel9.Location = new System.Drawing.Point(416, 4);
			this.panel9.Name = "panel9";
			this.panel9.Size = new System.Drawing.Size(364, 216);
			this.panel9.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ApplyStockAdjustments,
																					this.PrintProposedStockAdjustments});
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(358, 210);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Options";
			// 
			// ApplyStockAdjustments
			// 
			this.ApplyStockAdjustments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ApplyStockAdjustments.Location = new System.Drawing.Point(11, 117);
			this.ApplyStockAdjustments.Name = "ApplyStockAdjustments";
			this.ApplyStockAdjustments.Size = new System.Drawing.Size(336, 32);
			this.ApplyStockAdjustments.TabIndex = 1;
			this.ApplyStockAdjustments.Text = "&Apply Stock Adjustments";
			this.ApplyStockAdjustments.Click += new System.EventHandler(this.ApplyStockAdjustments_Click);
			// 
			// PrintProposedStockAdjustments
			// 
			this.PrintProposedStockAdjustments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PrintProposedStockAdjustments.Location = new System.Drawing.Point(11, 61);
			this.PrintProposedStockAdjustments.Name = "PrintProposedStockAdjustments";
			this.PrintProposedStockAdjustments.Size = new System.Drawing.Size(336, 32);
			this.PrintProposedStockAdjustments.TabIndex = 0;
			this.PrintProposedStockAdjustments.Text = "&Preview / Print Proposed Stock Adjustments";
			this.PrintProposedStockAdjustments.Click += new System.EventHandler(this.PrintProposedStockAdjustments_Click);
			// 
			// panel8
			// 
			this.panel8.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.gbAdjustments});
			this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel8.DockPadding.All = 3;
			this.panel8.Location = new System.Drawing.Point(4, 4);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(412, 216);
			this.panel8.TabIndex = 0;
			// 
			// gbAdjustments
			// 
			this.gbAdjustments.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.tbExpectedQty,
																						this.label11,
																						this.tbCountedQty,
																						this.label10,
																						this.label6,
																						this.label5,
																						this.tbCostPrice,
																						this.tbRRP,
																						this.tbNewAdjustment,
																						this.btnApply,
																						this.label4,
																						this.label3,
																						this.label2,
																						this.tbProposedAdj,
																						this.tbSerialnumber,
																						this.label1,
																						this.tbDescription,
																						this.tbItemNumber});
			this.gbAdjustments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbAdjustments.Location = new System.Drawing.Point(3, 3);
			this.gbAdjustments.Name = "gbAdjustments";
			this.gbAdjustments.Size = new System.Drawing.Size(406, 210);
			this.gbAdjustments.TabIndex = 4;
			this.gbAdjustments.TabStop = false;
			this.gbAdjustments.Text = "Adjustments";
			// 
			// tbExpectedQty
			// 
			this.tbExpectedQty.Location = new System.Drawing.Point(96, 120);
			this.tbExpectedQty.Name = "tbExpectedQty";
			this.tbExpectedQty.ReadOnly = true;
			this.tbExpectedQty.TabIndex = 20;
			this.tbExpectedQty.Text = "";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(16, 119);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(72, 23);
			this.label11.TabIndex = 19;
			this.label11.Text = "Expected Qty";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbCountedQty
			// 
			this.tbCountedQty.Location = new System.Drawing.Point(96, 96);
			this.tbCountedQty.Name = "tbCountedQty";
			this.tbCountedQty.ReadOnly = true;
			this.tbCountedQty.TabIndex = 18;
			this.tbCountedQty.Text = "";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(16, 95);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(72, 23);
			this.label10.TabIndex = 17;
			this.label10.Text = "Counted Qty";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(232, 64);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 23);
			this.label6.TabIndex = 16;
			this.label6.Text = "RRP";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 64);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 24);
			this.label5.TabIndex = 15;
			this.label5.Text = "Avg Cost Price";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbCostPrice
			// 
			this.tbCostPrice.Location = new System.Drawing.Point(96, 64);
			this.tbCostPrice.Name = "tbCostPrice";
			this.tbCostPrice.ReadOnly = true;
			this.tbCostPrice.TabIndex = 4;
			this.tbCostPrice.Text = "";
			// 
			// tbRRP
			// 
			this.tbRRP.Location = new System.Drawing.Point(288, 64);
			this.tbRRP.Name = "tbRRP";
			this.tbRRP.ReadOnly = true;
			this.tbRRP.Size = new System.Drawing.Size(104, 20);
			this.tbRRP.TabIndex = 5;
			this.tbRRP.Text = "";
			// 
			// tbNewAdjustment
			// 
			this.tbNewAdjustment.Location = new System.Drawing.Point(96, 152);
			this.tbNewAdjustment.Name = "tbNewAdjustment";
			this.tbNewAdjustment.TabIndex = 7;
			this.tbNewAdjustment.Text = "";
			this.tbNewAdjustment.Validating += new System.ComponentModel.CancelEventHandler(this.tbNewAdjustment_Validating);
			this.tbNewAdjustment.Validated += new System.EventHandler(this.tbNewAdjustment_Validated);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(96, 176);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 8;
			this.btnApply.Text = "&Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			this.btnApply.Enter += new System.EventHandler(this.btnApply_Enter);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 150);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 24);
			this.label4.TabIndex = 9;
			this.label4.Text = "Actual Qty";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(200, 118);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 24);
			this.label3.TabIndex = 8;
			this.label3.Text = "Proposed Adj";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 24);
			this.label2.TabIndex = 7;
			this.label2.Text = "Serial Number";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbProposedAdj
			// 
			this.tbProposedAdj.Location = new System.Drawing.Point(288, 120);
			this.tbProposedAdj.Name = "tbProposedAdj";
			this.tbProposedAdj.ReadOnly = true;
			this.tbProposedAdj.Size = new System.Drawing.Size(104, 20);
			this.tbProposedAdj.TabIndex = 6;
			this.tbProposedAdj.Text = "";
			// 
			// tbSerialnumber
			// 
			this.tbSerialnumber.Location = new System.Drawing.Point(96, 40);
			this.tbSerialnumber.Name = "tbSerialnumber";
			this.tbSerialnumber.ReadOnly = true;
			this.tbSerialnumber.TabIndex = 3;
			this.tbSerialnumber.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Item";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(200, 16);
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ReadOnly = true;
			this.tbDescription.Size = new System.Drawing.Size(192, 20);
			this.tbDescription.TabIndex = 1;
			this.tbDescription.Text = "";
			// 
			// tbItemNumber
			// 
			this.tbItemNumber.Location = new System.Drawing.Point(96, 16);
			this.tbItemNumber.Name = "tbItemNumber";
			this.tbItemNumber.ReadOnly = true;
			this.tbItemNumber.TabIndex = 0;
			this.tbItemNumber.Text = "";
			// 
			// dsUploadBatchRefs1
			// 
			this.dsUploadBatchRefs1.DataSetName = "dsUploadBatchRefs";
			this.dsUploadBatchRefs1.Locale = new System.Globalization.CultureInfo("en-GB");
			// 
			// daReceipt
			// 
			this.daReceipt.SelectCommand = this.sqlSelectCommand2;
			this.daReceipt.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																							   new System.Data.Common.DataTableMapping("Table", "spGetReceipt", new System.Data.Common.DataColumnMapping[] {
																																																new System.Data.Common.DataColumnMapping("ReferenceNumber", "ReferenceNumber"),
																																																new System.Data.Common.DataColumnMapping("ItemNumber", "ItemNumber"),
																																																new System.Data.Common.DataColumnMapping("Description", "Description"),
																																																new System.Data.Common.DataColumnMapping("SerialNumber", "SerialNumber"),
																																																new System.Data.Common.DataColumnMapping("Quantity", "Quantity")})});
			// 
			// sqlSelectCommand2
			// 
			this.sqlSelectCommand2.CommandText = "[spGetReceipt]";
			this.sqlSelectCommand2.CommandType = System.Data.CommandType.StoredProcedure;
			this.sqlSelectCommand2.Connection = this.conn;
			this.sqlSelectCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			this.sqlSelectCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ReferenceNumber", System.Data.SqlDbType.VarChar, 10));
			// 
			// cmdRemoveReceipt
			// 
			this.cmdRemoveReceipt.CommandText = "dbo.[spRemoveReceipt]";
			this.cmdRemoveReceipt.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdRemoveReceipt.Connection = this.conn;
			this.cmdRemoveReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			this.cmdRemoveReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ReferenceNumber", System.Data.SqlDbType.VarChar, 10));
			// 
			// cmdPostReceipt
			// 
			this.cmdPostReceipt.CommandText = "dbo.[posthandsetreceipt]";
			this.cmdPostReceipt.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdPostReceipt.Connection = this.conn;
			this.cmdPostReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			this.cmdPostReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DeliveryReference", System.Data.SqlDbType.VarChar, 10));
			this.cmdPostReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@itemnumber", System.Data.SqlDbType.VarChar, 7));
			this.cmdPostReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@serialnumber", System.Data.SqlDbType.VarChar, 6));
			this.cmdPostReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Quantity", System.Data.SqlDbType.Int, 4));
			this.cmdPostReceipt.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LabelRequired", System.Data.SqlDbType.Bit, 1));
			// 
			// cmdStockTakeInfo
			// 
			this.cmdStockTakeInfo.CommandText = "dbo.[spGetBatchInfo]";
			this.cmdStockTakeInfo.CommandTimeout = 3600;
			this.cmdStockTakeInfo.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdStockTakeInfo.Connection = this.conn;
			this.cmdStockTakeInfo.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			this.cmdStockTakeInfo.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Disposition", System.Data.SqlDbType.NVarChar, 1));
			this.cmdStockTakeInfo.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Analysis1", System.Data.SqlDbType.NVarChar, 4));
			this.cmdStockTakeInfo.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Analysis2", System.Data.SqlDbType.NVarChar, 4));
			// 
			// cmdAdjustStock
			// 
			this.cmdAdjustStock.CommandText = "dbo.[ADJUSTHANDSETCOUNT]";
			this.cmdAdjustStock.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdAdjustStock.Connection = this.conn;
			this.cmdAdjustStock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ItemNumber", System.Data.SqlDbType.VarChar, 7));
			this.cmdAdjustStock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SerialNumber", System.Data.SqlDbType.VarChar, 6));
			this.cmdAdjustStock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Quantity", System.Data.SqlDbType.Int));
			this.cmdAdjustStock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Disposition", System.Data.SqlDbType.VarChar, 1));
			this.cmdAdjustStock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RowID", System.Data.SqlDbType.Int));
			// 
			// cmdLstBatchRefs
			// 
			this.cmdLstBatchRefs.CommandText = "dbo.[spLstUploadReferences]";
			this.cmdLstBatchRefs.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdLstBatchRefs.Connection = this.conn;
			this.cmdLstBatchRefs.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			// 
			// daUploadBatchRefs
			// 
			this.daUploadBatchRefs.SelectCommand = this.cmdLstBatchRefs;
			// 
			// cmdRemoveUploadBatchRef
			// 
			this.cmdRemoveUploadBatchRef.CommandText = "dbo.[spRemoveUploadReference]";
			this.cmdRemoveUploadBatchRef.CommandType = System.Data.CommandType.StoredProcedure;
			this.cmdRemoveUploadBatchRef.Connection = this.conn;
			this.cmdRemoveUploadBatchRef.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
			this.cmdRemoveUploadBatchRef.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Reference", System.Data.SqlDbType.VarChar, 50));
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem5,
																					  this.menuItem3,
																					  this.menuItem4});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2});
			this.menuItem1.Text = "&File";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "&Exit";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem6,
																					  this.menuItem7,
																					  this.mnuFreeServerMemory});
			this.menuItem5.Text = "&Options";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 0;
			this.menuItem6.Text = "&Remove Stock Take Reference";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.Text = "-";
			// 
			// mnuFreeServerMemory
			// 
			this.mnuFreeServerMemory.Index = 2;
			this.mnuFreeServerMemory.Text = "&Free Server Memory";
			this.mnuFreeServerMemory.Click += new System.EventHandler(this.mnuFreeServerMemory_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "&Configuration";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "A&bout";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// mainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 545);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "mainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "fenroza :: Sample Stores";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.mainForm_Load);
			this.tabControl1.ResumeLayout(false);
			this.tbHandSetReceipts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgReceipts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsReceipt1)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dsRefNos1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.tbStockTake.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.gbStockTakeResults.ResumeLayout(false);
			this.pnlStockTake.ResumeLayout(false);
			this.pnlGrids.ResumeLayout(false);
			this.panel10.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgStockTakeResults)).EndInit();
			this.panel11.ResumeLayout(false);
			this.gbAnalysisFilter.ResumeLayout(false);
			this.gbStockDisposition.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel9.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			this.gbAdjustments.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dsUploadBatchRefs1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region MainForm Application Entry Point
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Once the program is configured, the constructor reaches the database through
			// ClearDown before the message loop starts, and an error there ends Main.
			Application.Run(new mainForm());
		}

		#endregion
		
		#region Form Event Handlers

		/// <summary>
		/// Sets up the trace file, loads the analysis lists and does the first full reload once
		/// configuration is in place.
		/// </summary>
		private void mainForm_Load(object sender, System.EventArgs e)
		{
			
            // Anything other than "Y" in the Configured setting opens the Config dialog first. If
            // that dialog is closed, by Update or otherwise, Exit is requested and Load goes no
            // further, as the database may not be set up yet.
            if (ConfigurationSettings.AppSettings[AppSettingKeys.Configured] != "Y") 
			{
                System.Windows.Forms.Form config = new Config();
                if (config.ShowDialog() != DialogResult.OK)
				{
					System.Windows.Forms.Application.Exit();
					return;
				}
			}
			
			this.Cursor = Cursors.AppStarting;

			// Trace output is appended to diag.txt beside the executable. The apply and print
			// handlers write the errors they swallow there.
			string traceFile=System.Windows.Forms.Application.StartupPath + @"\diag.txt";
			// The listener holds this FileStream open for the rest of the run.
			System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(new System.IO.FileStream(traceFile,System.IO.FileMode.Append)));
			// AutoFlush writes each trace line to the file as soon as it is traced.
			System.Diagnostics.Trace.AutoFlush=true;
			
			// getAnalysis1 runs first so the analysis combos hold values before refreshData passes
			// them to spGetBatchInfo.
			getAnalysis1();			
			refreshData();

			this.Cursor = Cursors.Default;
		}

		private void refresh_Click(object sender, System.EventArgs e)
		{
			refreshData();
		}

		/// <summary>
		/// Each new reference selection reloads the receipt grid.
		/// </summary>
		private void cmbReferenceNumbers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			getReceipt();
		}

		/// <summary>
		/// Asks for confirmation, then runs spRemoveReceipt for the selected reference.
		/// </summary>
		private void RemoveReceipt_Click(object sender, System.EventArgs e)
		{
			//Confirm removal
			DialogResult dr = MessageBox.Show("Are you sure you wish to Remove this receipt ?","Remove Receipt",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			if (dr == DialogResult.Yes)
			{
				cmdRemoveReceipt.Parameters[StoredProcs.RemoveReceipt.Params.ReferenceNumber].Value = cmbGoodsInReferenceNumbers.SelectedValue;
				//remove receipt
				// Zero or fewer affected rows, or a connection that did not open, counts as
				// failure, and the data is refreshed only when a removal succeeded.
				int Rows = 0;
				try
				{
					if (SetConnection(setConnection.Open))
						Rows = cmdRemoveReceipt.ExecuteNonQuery();
				}
				finally
				{
					SetConnection(setConnection.Closed);
				}
				if (Rows<=0) MessageBox.Show("Removal of Receipt Failed !","Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				else refreshData();
			}
		}

		/// <summary>
		/// Optionally prints barcode labels, then prints or previews the goods-in report. In one
		/// transaction it sets the goods-in value and posts each line in the receipt grid, then
		/// reloads.
		/// </summary>
		private void PostReceipt_Click(object sender, System.EventArgs e)
		{
			string ReferenceNo = (string)cmbGoodsInReferenceNumbers.SelectedValue;

			//Print Bar Codes
			string ReportFile = "";
			Hashtable parameters = new System.Collections.Hashtable();
			// The answer is kept because it also sets LabelRequired on every posted line.
			DialogResult BarCodePrint = MessageBox.Show("Print Bar Codes ?","Print Bar Codes ?",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			if (BarCodePrint == DialogResult.Yes)
			{
				// The path is ReportsDir and the report name joined with no separator, so
				// ReportsDir must end with its own separator.
				ReportFile = ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir] + ConfigurationSettings.AppSettings[AppSettingKeys.BarCodeReport];
				parameters.Add("reference",ReferenceNo);
                // 'Y' shows the report in a modal dialog; any other value prints it at once.
                if (ConfigurationSettings.AppSettings[AppSettingKeys.PreviewBarcode] == "Y")
				{
					Form report = new report(ReportFile, parameters);
					report.ShowDialog();
				}
				else
				{
                    Reporting reporter = new Reporting();
					reporter.printReport(ReportFile, parameters);
				}
			}

			//Print Goods In report
			this.Cursor = Cursors.WaitCursor;
            ReportFile = ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir] + ConfigurationSettings.AppSettings[AppSettingKeys.GoodsInReport];
			// A fresh Hashtable is needed, because adding 'reference' again to the old one would
			// throw.
			parameters = new System.Collections.Hashtable();
			parameters.Add("reference", ReferenceNo);
            if (ConfigurationSettings.AppSettings[AppSettingKeys.PreviewGoodsIn] == "Y")
			{
				Form report = new report(ReportFile, parameters);
				report.ShowDialog();
			}
			else
			{
                Reporting reporter = new Reporting();
				reporter.printReport(ReportFile, parameters);
			}

			// The reports above run either way; posting needs a selected reference.
			if (cmbGoodsInReferenceNumbers.SelectedValue != null)
			{
				// The goods-in value and every line are posted in one transaction, so a failure
				// part way leaves the whole receipt unposted, and is shown.
				SqlTransaction transaction = null;
				try
				{
					SetConnection(setConnection.Open);
					// BeginTransaction needs an open conn. If SetConnection could not open it,
					// this throws, and the catch shows the error with transaction still null.
					transaction = conn.BeginTransaction();

					SqlCommand cmGoodsInBranchCost = new System.Data.SqlClient.SqlCommand("EXEC CG01_EPOS_SETGOODSINVALUE @ReferenceNo");
					cmGoodsInBranchCost.Parameters.Add("@ReferenceNo", ReferenceNo);
					cmGoodsInBranchCost.Connection = conn;
					cmGoodsInBranchCost.Transaction = transaction;
					cmGoodsInBranchCost.ExecuteScalar();

				
					//Add items to receipts
					cmdPostReceipt.Transaction = transaction;
					// The rows are the ones getReceipt last loaded into dsReceipt1, which is what
					// the grid shows; they are not read again.
					foreach (DataRow dr in dsReceipt1.spGetReceipt.Rows)
					{
						cmdPostReceipt.Parameters[StoredProcs.PostReceipt.Params.ReferenceNumber].Value = dr[GetReceipt.Fields.ReferenceNumber];
						cmdPostReceipt.Parameters[StoredProcs.PostReceipt.Params.ItemNumber].Value = dr[GetReceipt.Fields.ItemNumber];
						cmdPostReceipt.Parameters[StoredProcs.PostReceipt.Params.SerialNumber].Value = dr[GetReceipt.Fields.SerialNumber];
						cmdPostReceipt.Parameters[StoredProcs.PostReceipt.Params.Quantity].Value = dr[GetReceipt.Fields.Quantity];
						if (BarCodePrint == DialogResult.Yes)
							cmdPostReceipt.Parameters[StoredProcs.PostReceipt.Params.LabelRequired].Value = 1;
						else
							cmdPostReceipt.Parameters[StoredProcs.PostReceipt.Params.LabelRequired].Value = 0;
						cmdPostReceipt.ExecuteNonQuery();
					}
					transaction.Commit();
				}
				catch (Exception ex)
				{
					if (transaction != null)
						transaction.Rollback();
					MessageBox.Show("The following error occurred:\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					SetConnection(setConnection.Closed);
				}
			}
			// The reload runs whether posting succeeded or failed.
			refreshData();
			this.Cursor = Cursors.Default;
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			UpdateQty();
		}
		/// <summary>
		/// When 'Update ActualQty Count' is ticked and the warning is accepted, spCleardown runs
		/// before the reload. Declining still reloads, just without it.
		/// </summary>
		private void RefreshStockTakeGrid_Click(object sender, System.EventArgs e)
		{
			if (cbXupdateActual.Checked)
				if(MessageBox.Show("Warning any manual changes you have made to the 'Actual' count column will be lost!\nContinue ?", "Warning" ,MessageBoxButtons.YesNo,MessageBoxIcon.Warning)== DialogResult.Yes)
					ClearDown();
			refreshData();
		}

		/// <summary>
		/// Locks the controls and asks for confirmation, showing the analysis filters. It previews
		/// (optional) and prints the applied report, with report errors only traced. It then runs
		/// the apply procedure, reloads and unlocks.
		/// </summary>
		private void ApplyStockAdjustments_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			LockControls(false);

			// An empty grid is reported as nothing to apply.
			if (dtParent.Rows.Count > 0)
			{
				string strMessage = "Apply Stock Adjustments\n";
				strMessage += "\nAnalysis Filter 1 = '" + cmbAnalysis1.Text + "'\n";
				strMessage += "\nAnalysis Filter 2 = '" + cmbAnalysis2.Text + "'\n";
				strMessage += "\nAre you sure ?";

				if (MessageBox.Show(strMessage, "Adjust Stock",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
				{
                    if (ConfigurationSettings.AppSettings[AppSettingKeys.PreviewStkAdj] == "Y")
					{
						try 
						{
							// Preview=false selects StockAdjustmentSummary.rpt, the same file the
							// print below uses.
							previewAdjustments("Applied Stock Adjustments",true,false);
						}
						catch (Exception x1)
						{
							System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString() + " Error in Preview on Apply:" + x1.Message);
						}
					}
					try
					{
						printAdjustments("Applied Stock Adjustments",true,false);
					}
					catch (Exception x2)
					{
						System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString() + " Error in Print on Apply:" + x2.Message);
					}

					// Both reports are produced before the procedure runs.
					bool bDone = applyStockAdjustments();
					this.Cursor = Cursors.Default;
					// false means the procedure failed and its error has already been shown.
					if (bDone)
						MessageBox.Show("Adjustments applied.", "Adjust Stock",MessageBoxButtons.OK,MessageBoxIcon.Information);
					refreshData();
				}
			}
			else
			{
				MessageBox.Show("No Adjustments to apply!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			this.Cursor = Cursors.Default;
			// The breakdown button comes back only if the reload left mbMultiButtonEnabled true.
			LockControls(true);
		}
		
		private Hashtable StockAdjustmentReportParams(string Title, bool DetailedReport)
		{
			
			Hashtable parameters = new System.Collections.Hashtable();
			parameters.Add("ReportTitle", Title);

			// '*' stays only when no disposition button is checked.
			string Disposition = "*";
			if (rbS.Checked) Disposition = "S";
			if (rbD.Checked) Disposition = "D";
			if (rbW.Checked) Disposition = "W";
			if (rbF.Checked) Disposition = "F";
			parameters.Add("Disposition1", Disposition);
			parameters.Add("@Disposition", Disposition);

			// An unselected analysis combo sends '%' with the description 'None'.
			string Analysis1 = "%";
			string Analysis1Description = "None";
			if (cmbAnalysis1.SelectedIndex >= 0)
			{
				Analysis1 = cmbAnalysis1.SelectedValue.ToString().Trim();
				Analysis1Description = cmbAnalysis1.Text.Trim();
			}
			parameters.Add("Analysis11", Analysis1);
			parameters.Add("@Analysis1", Analysis1);
			parameters.Add("Analysis1Desc", Analysis1Description);

			string Analysis2 = "%";
			string Analysis2Description = "None";
			if (cmbAnalysis2.SelectedIndex >= 0)
			{
				Analysis2 = cmbAnalysis2.SelectedValue.ToString().Trim();
				Analysis2Description = cmbAnalysis2.Text.Trim();
			}
			parameters.Add("Analysis21", Analysis2);
			parameters.Add("@Analysis2", Analysis2);
			parameters.Add("Analysis2Desc", Analysis2Description);

			parameters.Add("DetailedReport", DetailedReport);
			return parameters;
		}

		/// <summary>
		/// Prints straight to the printer with no dialog. Preview only picks the detailed
		/// StockAdjustment.rpt over the summary; it does not show a preview. An empty table prints
		/// nothing.
		/// </summary>
		private void printAdjustments(string Title,bool DetailedReport, bool Preview)
		{
			this.Cursor = Cursors.WaitCursor;

			if (dtParent.Rows.Count > 0)
			{
				string ReportFile = null;
				if (Preview)
					ReportFile = ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir] + "StockAdjustment.rpt";
				else
					ReportFile = ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir] + "StockAdjustmentSummary.rpt";

				Hashtable parameters = StockAdjustmentReportParams(Title, DetailedReport);

				Reporting reporter = new Reporting();
				reporter.printReport(ReportFile, parameters);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Uses the same parameters as printAdjustments but opens the report form modally. Its
		/// Preview flag likewise only chooses the report file.
		/// </summary>
		private void previewAdjustments(string Title,bool DetailedReport,  bool Preview)
		{
			this.Cursor = Cursors.WaitCursor;

			if (dtParent.Rows.Count > 0)
			{
				string ReportFile = null;
				if (Preview)
					ReportFile = ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir] + "StockAdjustment.rpt";
				else
					ReportFile = ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir] + "StockAdjustmentSummary.rpt";

				Hashtable parameters = StockAdjustmentReportParams(Title, DetailedReport);

				Form report = new report(ReportFile, parameters);
				report.ShowDialog();
			}
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Proposed adjustments always use the detailed report; PreviewStkAdj decides between the
		/// dialog and the printer. Report errors go only to the trace file.
		/// </summary>
		private void PrintProposedStockAdjustments_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			if (dtParent.Rows.Count > 0)
			{
                if (ConfigurationSettings.AppSettings[AppSettingKeys.PreviewStkAdj] == "Y")
				{
					try 
					{
						previewAdjustments("Proposed Stock Adjustments",true,true);
					}
					catch (Exception x1)
					{
						System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString() + " Error in Preview:" + x1.Message);
					}
					this.Cursor = Cursors.Default;
				}
				else
				{
					try
					{
						printAdjustments("Proposed Stock Adjustments",true,true);
					}
					catch (Exception x2)
					{
						System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString() + " Error in Print from Preview:" + x2.Message);
					}
					this.Cursor = Cursors.Default;
				}
			}
			else
			{
				this.Cursor = Cursors.Default;
				MessageBox.Show("No Adjustments to apply!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}
			
		#endregion
		
		#region Batch Stuff

		/// <summary>
		/// Enables the breakdown button only when the current row's MultipleCounts reads 'MULTIPLE
		/// COUNT', and records that in mbMultiButtonEnabled.
		/// </summary>
		private void CheckAllowChanges()
		{
			try 
			{
				DataRow dr = getStockTakeResultsSelectedRow();

				btnShowBreakDown.Enabled = (dr["MultipleCounts"].ToString() == "MULTIPLE COUNT");
				mbMultiButtonEnabled = btnShowBreakDown.Enabled;
			}
			catch
			{
				// No current row, such as an empty grid: nothing to break down.
				btnShowBreakDown.Enabled = false;
				mbMultiButtonEnabled = false;
			}
		}
		
		/// <summary>
		/// Runs on each position change of the stock take manager. It highlights the new current
		/// row and rechecks the breakdown button.
		/// </summary>
		private void RowChanged(object sender, System.EventArgs e)
		{
			dgStockTakeResults.Select(dgStockTakeResults.CurrentRowIndex);
			CheckAllowChanges();
		}
		
		/// <summary>
		/// Returns the row behind the grid's current position. It throws when there is no current
		/// row, and CheckAllowChanges, UpdateQty and tbNewAdjustment_Validating catch that.
		/// </summary>
		private System.Data.DataRow getStockTakeResultsSelectedRow()
		{
		
			System.Windows.Forms.BindingManagerBase cm = this.dgStockTakeResults.BindingContext[this.dgStockTakeResults.DataSource, this.dgStockTakeResults.DataMember];
			return ((System.Data.DataRowView)cm.Current).Row;
		}
	
		/// <summary>
		/// A click on a cell makes that cell current, which moves the binding position and raises
		/// RowChanged, and highlights its row.
		/// </summary>
		private void dgStockTakeResults_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DataGrid.HitTestInfo hti = dgStockTakeResults.HitTest(e.X, e.Y);

			if ( hti.Type == DataGrid.HitTestType.Cell )
			{
				dgStockTakeResults.CurrentCell = new DataGridCell(hti.Row, hti.Column);
				dgStockTakeResults.Select(hti.Row);
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			Form config = new Config();
			config.ShowDialog();
			// Config's Update calls Application.Exit, which disposes this window; under Mono the
			// dialog's loop takes the quit message and this one would wait on, so end it here.
			if (this.IsDisposed)
				Environment.Exit(0);
		}

		/// <summary>
		/// CheckedChanged fires for the button being cleared as well as the one being checked, so
		/// one change of filter reloads twice.
		/// </summary>
		private void StockDispositionFilterChanged(object sender, System.EventArgs e)
		{		
			refreshData();
		}

		/// <summary>
		/// A new first code rebuilds the second list before the reload, so spGetBatchInfo receives
		/// a matching pair.
		/// </summary>
		private void cmbAnalysis1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!mbIsLoading)
			{
				getAnalysis2();
				refreshData();
			}
		}

		private void cmbAnalysis2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!mbIsLoading)
				refreshData();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			Form about = new aboutForm();
			about.ShowDialog();
		}

		/// <summary>
		/// Reloads after the removal dialog closes, whatever was done in it.
		/// </summary>
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			Form removeRefScrn = new removeStockTakeRef();
			removeRefScrn.ShowDialog();
			refreshData();
		}

		/// <summary>
		/// Opens the breakdown for the current row's item, serial and disposition. The button is
		/// enabled only when that row has multiple counts.
		/// </summary>
		private void btnShowBreakDown_Click(object sender, System.EventArgs e)
		{
			DataRow currentRow = getStockTakeResultsSelectedRow();
			string strItemNumber = currentRow["ItemNumber"].ToString();
			string strSerialNumber = currentRow["SerialNumber"].ToString();
			string strStockDisposition = currentRow["Disposition"].ToString();
			Form frmBreakDown = new BreakDown(strItemNumber, strSerialNumber, strStockDisposition);
			frmBreakDown.ShowDialog();
		}

		/// <summary>
		/// Saves the entered actual quantity for the current row. A serially tracked row accepts
		/// only 0 or 1; any other value reloads the row's ActualQty from spGetAdjQuantity instead.
		/// Otherwise spNewAdjQuantity stores the value, and ProposedAdj is recalculated locally.
		/// </summary>
		private void UpdateQty()
		{
			try
			{
				// Text that is not a number makes Parse throw, and the outer catch shows the error;
				// the entry is not stored.
				int iNewAdj = int.Parse(tbNewAdjustment.Text);
				DataRow currentRow = getStockTakeResultsSelectedRow();
				
				// SeriallyTracked is compared as text, so only a value whose text is '1' counts.
				bool isSerial = (currentRow["SeriallyTracked"].ToString() == "1");
				
				SqlCommand sqlCmnd = new SqlCommand();
				if ((isSerial) && ((iNewAdj != 0) && (iNewAdj!=1)))
				{
					System.Windows.Forms.MessageBox.Show("For Serially Tracked Items please enter only 0 or 1.");
					sqlCmnd.Connection = conn;
					sqlCmnd.CommandText = "EXECUTE spGetAdjQuantity @ItemNumber, @SerialNumber, @Disposition";
					sqlCmnd.Parameters.Add("@ItemNumber", currentRow["ItemNumber"]);
					sqlCmnd.Parameters.Add("@SerialNumber", currentRow["SerialNumber"]);
					sqlCmnd.Parameters.Add("@Disposition", currentRow["Disposition"]);
					int iResult = 0;
					//Execute the procedure.
					try
					{
						sqlCmnd.Connection.Open();
						object result = sqlCmnd.ExecuteScalar();
						// Any failure here, a null result included, leaves iResult at 0.
						iResult = int.Parse(result.ToString());
					}
					catch
					{
						iResult = 0;
					}
					finally
					{
						sqlCmnd.Connection.Close();
					}

					currentRow.BeginEdit();
					currentRow["ActualQty"] = iResult;
					// AcceptChanges marks the row unchanged, so this local edit does not count as
					// a pending change.
					currentRow.AcceptChanges();
					currentRow.EndEdit();
					
					dgStockTakeResults.Refresh();
					return;
				}

				sqlCmnd.Connection = conn;
				sqlCmnd.CommandText = "EXECUTE spNewAdjQuantity @ItemNumber, @SerialNumber, @Disposition, @ActualAdj";
				sqlCmnd.Parameters.Add("@ItemNumber", currentRow["ItemNumber"]);
				sqlCmnd.Parameters.Add("@SerialNumber", currentRow["SerialNumber"]);
				sqlCmnd.Parameters.Add("@Disposition", currentRow["Disposition"]);
				sqlCmnd.Parameters.Add("@ActualAdj", iNewAdj);
				
				sqlCmnd.Connection.Open();
				try
				{
					sqlCmnd.ExecuteNonQuery();
				}
				finally
				{
					sqlCmnd.Connection.Close();
				}
				// Example: an actual of 8 against an ExpectedQty of 10 gives ProposedAdj -2. The
				// cast requires ExpectedQty to hold an int.
				currentRow["ProposedAdj"] = iNewAdj - (int)currentRow["ExpectedQty"];
				tbProposedAdj.Text = currentRow["ProposedAdj"].ToString();
				dgStockTakeResults.Refresh();
			}
			catch (Exception ex)
			{
				MessageBox.Show("The following error occurred:\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Focus returns to the grid after success and after an error.
			dgStockTakeResults.Focus();
		}

		/// <summary>
		/// Cancels leaving the box when a serially tracked row gets a value other than 0 or 1.
		/// Non-numbers and unreadable rows pass here, and UpdateQty reports them.
		/// </summary>
		private void tbNewAdjustment_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				int iNewAdj = int.Parse(tbNewAdjustment.Text);
				DataRow currentRow = getStockTakeResultsSelectedRow();

				bool isSerial = (currentRow["SeriallyTracked"].ToString() == "1");

				if ((isSerial) && ((iNewAdj != 0) && (iNewAdj!=1)))
				{
					System.Windows.Forms.MessageBox.Show("For Serially Tracked Items please enter only 0 or 1.");
					e.Cancel = true;
				}
			}
			catch
			{			}
		}

		private void btnApply_Enter(object sender, System.EventArgs e)
		{
			dgStockTakeResults.Refresh();
		}

		/// <summary>
		/// Runs once validation passes, so leaving the box saves the value just as Apply does.
		/// </summary>
		private void tbNewAdjustment_Validated(object sender, System.EventArgs e)
		{
			UpdateQty();
		}

		/// <summary>
		/// After confirmation, runs the memory-clearing procedure on conn with a 120-second
		/// timeout. conn is closed and the cursor restored whatever happens.
		/// </summary>
		private void mnuFreeServerMemory_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("This option will attempt to free up SQL server memory currently caching queries\nThis will allow SQL server to concentrate resources on the next tasks, i.e. stocktaking procedures.\nExpect  the process to take around 2 minutes to complete!","Database Maintenance",MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				try
				{				
					this.Cursor = Cursors.WaitCursor;
					SqlCommand cmdSQLClean = new SqlCommand("CG01_EPOS_TOOLS_ClearSQLMemoryCache", conn);
					if (conn.State == ConnectionState.Closed)
						conn.Open();
					cmdSQLClean.CommandType = CommandType.StoredProcedure;
					cmdSQLClean.CommandTimeout = 120;
					cmdSQLClean.ExecuteNonQuery();
					MessageBox.Show("Executed Successfully!", "Database Maintenance");
				}
				catch (Exception exF)
				{
					MessageBox.Show("Error occurred whilst trying to Free Memory :/n " + exF.ToString());
				}
				finally
				{
					conn.Close();
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Attached in InitializeComponent; it does nothing.
		/// </summary>
		private void dgStockTakeResults_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		
		}

		/// <summary>
		/// Attached to groupBox3's Enter event in InitializeComponent; it does nothing.
		/// </summary>
		private void groupBox3_Enter(object sender, System.EventArgs e)
		{
		
		}

		#endregion
  }
}
