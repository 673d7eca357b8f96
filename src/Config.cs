/*
 * A Windows Forms dialog that edits the database connection, reports folder and report preview
 * settings kept in the program's .config file. On load it fills its text boxes and check boxes
 * from appSettings. The browse button can replace the reports folder text. Update edits each
 * matching add element's value attribute in the XML file, sets the configured flag to "Y", saves,
 * and on success exits the program.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using System.Xml;
using System.Windows.Forms.Design;
using System.IO;

namespace cyriLix
{
	public class Config : System.Windows.Forms.Form
	{
		private System.Windows.Forms.FolderBrowserDialog reportsDIR;
		private System.Windows.Forms.GroupBox gbConfiguration;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label lblReportsDir;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblUserID;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.TextBox tbReportsDir;
		private System.Windows.Forms.TextBox tbDatabase;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.TextBox tbUserID;
		private System.Windows.Forms.TextBox tbServerName;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox cbxBarCode;
		private System.Windows.Forms.CheckBox cbxProposedStkAdj;
		private System.Windows.Forms.CheckBox cbxGoodsIn;
		/// <summary>
		/// Designer container; Dispose releases it.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public Config()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, while the base form is cleaned
			// up in both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-built layout; tab order runs server 0, database 1, user ID 2, password 3,
		/// reports folder 4, browse 5, update 6, and the Load, browse and update handlers are
		/// attached here.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Config));
			this.reportsDIR = new System.Windows.Forms.FolderBrowserDialog();
			this.gbConfiguration = new System.Windows.Forms.GroupBox();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lblReportsDir = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblUserID = new System.Windows.Forms.Label();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.tbReportsDir = new System.Windows.Forms.TextBox();
			this.tbDatabase = new System.Windows.Forms.TextBox();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.tbUserID = new System.Windows.Forms.TextBox();
			this.tbServerName = new System.Windows.Forms.TextBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.cbxBarCode = new System.Windows.Forms.CheckBox();
			this.cbxProposedStkAdj = new System.Windows.Forms.CheckBox();
			this.cbxGoodsIn = new System.Windows.Forms.CheckBox();
			this.gbConfiguration.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbConfiguration
			// 
			this.gbConfiguration.Controls.Add(this.cbxGoodsIn);
			this.gbConfiguration.Controls.Add(this.cbxProposedStkAdj);
			this.gbConfiguration.Controls.Add(this.cbxBarCode);
			this.gbConfiguration.Controls.Add(this.label4);
			this.gbConfiguration.Controls.Add(this.label3);
			this.gbConfiguration.Controls.Add(this.label2);
			this.gbConfiguration.Controls.Add(this.btnUpdate);
			this.gbConfiguration.Controls.Add(this.btnBrowse);
			this.gbConfiguration.Controls.Add(this.lblReportsDir);
			this.gbConfiguration.Controls.Add(this.lblPassword);
			this.gbConfiguration.Controls.Add(this.lblUserID);
			this.gbConfiguration.Controls.Add(this.lblDatabase);
			this.gbConfiguration.Controls.Add(this.tbReportsDir);
			this.gbConfiguration.Controls.Add(this.tbDatabase);
			this.gbConfiguration.Controls.Add(this.tbPassword);
			this.gbConfiguration.Controls.Add(this.tbUserID);
			this.gbConfiguration.Controls.Add(this.tbServerName);
			this.gbConfiguration.Controls.Add(this.lblServer);
			this.gbConfiguration.Location = new System.Drawing.Point(12, 88);
			this.gbConfiguration.Name = "gbConfiguration";
			this.gbConfiguration.Size = new System.Drawing.Size(496, 312);
			this.gbConfiguration.TabIndex = 0;
			this.gbConfiguration.TabStop = false;
			this.gbConfiguration.Text = "Configuration";
			// 
			// btnUpdate
			// 
			this.btnUpdate.Location = new System.Drawing.Point(210, 264);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.TabIndex = 6;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(450, 147);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(24, 23);
			this.btnBrowse.TabIndex = 5;
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// lblReportsDir
			// 
			this.lblReportsDir.Location = new System.Drawing.Point(102, 148);
			this.lblReportsDir.Name = "lblReportsDir";
			this.lblReportsDir.Size = new System.Drawing.Size(96, 23);
			this.lblReportsDir.TabIndex = 11;
			this.lblReportsDir.Text = "Reports Directory";
			this.lblReportsDir.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(102, 124);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(96, 23);
			this.lblPassword.TabIndex = 10;
			this.lblPassword.Text = "Password";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUserID
			// 
			this.lblUserID.Location = new System.Drawing.Point(102, 100);
			this.lblUserID.Name = "lblUserID";
			this.lblUserID.Size = new System.Drawing.Size(96, 23);
			this.lblUserID.TabIndex = 9;
			this.lblUserID.Text = "User ID";
			this.lblUserID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDatabase
			// 
			this.lblDatabase.Location = new System.Drawing.Point(102, 76);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(96, 23);
			this.lblDatabase.TabIndex = 8;
			this.lblDatabase.Text = "Database";
			this.lblDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbReportsDir
			// 
			this.tbReportsDir.Location = new System.Drawing.Point(210, 148);
			this.tbReportsDir.Name = "tbReportsDir";
			this.tbReportsDir.Size = new System.Drawing.Size(240, 20);
			this.tbReportsDir.TabIndex = 4;
			this.tbReportsDir.Text = "Reports Directory";
			// 
			// tbDatabase
			// 
			this.tbDatabase.Location = new System.Drawing.Point(210, 76);
			this.tbDatabase.MaxLength = 20;
			this.tbDatabase.Name = "tbDatabase";
			this.tbDatabase.TabIndex = 1;
			this.tbDatabase.Text = "Database";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(210, 124);
			this.tbPassword.MaxLength = 20;
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.TabIndex = 3;
			this.tbPassword.Text = "password";
			// 
			// tbUserID
			// 
			this.tbUserID.Location = new System.Drawing.Point(210, 100);
			this.tbUserID.MaxLength = 20;
			this.tbUserID.Name = "tbUserID";
			this.tbUserID.TabIndex = 2;
			this.tbUserID.Text = "UserID";
			// 
			// tbServerName
			// 
			this.tbServerName.Location = new System.Drawing.Point(210, 52);
			this.tbServerName.MaxLength = 20;
			this.tbServerName.Name = "tbServerName";
			this.tbServerName.TabIndex = 0;
			this.tbServerName.Text = "Server";
			// 
			// lblServer
			// 
			this.lblServer.Location = new System.Drawing.Point(102, 52);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(96, 23);
			this.lblServer.TabIndex = 3;
			this.lblServer.Text = "Server";
			this.lblServer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(147, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(227, 69);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 47;
			this.pictureBox1.TabStop = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(70, 172);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 23);
			this.label2.TabIndex = 14;
			this.label2.Text = "Preview Barcode Report";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(22, 196);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(176, 23);
			this.label3.TabIndex = 15;
			this.label3.Text = "Preview Proposed Stk Adj Report";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(22, 220);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(176, 23);
			this.label4.TabIndex = 16;
			this.label4.Text = "Preview Goods In Report";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbxBarCode
			// 
			this.cbxBarCode.Location = new System.Drawing.Point(210, 172);
			this.cbxBarCode.Name = "cbxBarCode";
			this.cbxBarCode.TabIndex = 17;
			// 
			// cbxProposedStkAdj
			// 
			this.cbxProposedStkAdj.Location = new System.Drawing.Point(210, 196);
			this.cbxProposedStkAdj.Name = "cbxProposedStkAdj";
			this.cbxProposedStkAdj.TabIndex = 18;
			// 
			// cbxGoodsIn
			// 
			this.cbxGoodsIn.Location = new System.Drawing.Point(210, 220);
			this.cbxGoodsIn.Name = "cbxGoodsIn";
			this.cbxGoodsIn.TabIndex = 19;
			// 
			// Config
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 414);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.gbConfiguration);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Config";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "fenroza :: WelviRio :: Configuration";
			this.Load += new System.EventHandler(this.Config_Load);
			this.gbConfiguration.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Cancelling the folder dialog leaves the current text unchanged.
			if (reportsDIR.ShowDialog() == DialogResult.OK)
				tbReportsDir.Text = reportsDIR.SelectedPath;
		}

		private void Config_Load(object sender, System.EventArgs e)
		{
			// A key absent from appSettings yields null, which leaves the box empty.
			this.tbServerName.Text = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.Server];
			this.tbDatabase.Text = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.Database];
			this.tbPassword.Text = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.Password];

			// Only the exact, case-sensitive value "C:\" is swapped for a Reports folder under the
			// startup path, e.g. a startup path of D:\App gives D:\App\Reports\.
			if (System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir] == "C:\\")
				tbReportsDir.Text = System.Windows.Forms.Application.StartupPath + "\\Reports\\";
			else
				tbReportsDir.Text = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.ReportsDir];

			this.tbUserID.Text = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.UserID];

			// Only an exact "Y" ticks a box; "y", "N" or a missing key leave it clear.
			this.cbxBarCode.Checked = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.PreviewBarcode] == "Y";
			this.cbxGoodsIn.Checked = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.PreviewGoodsIn] == "Y";
			this.cbxProposedStkAdj.Checked = System.Configuration.ConfigurationSettings.AppSettings[AppSettingKeys.PreviewStkAdj] == "Y";
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			// The restart notice appears before anything is written, so it shows even when the
			// save below fails.
			MessageBox.Show("Please restart application for settings to take effect", "Restart", MessageBoxButtons.OK);
			XmlDocument doc = new XmlDocument();
			
			// load the app config file
			string myFileName = System.Windows.Forms.Application.ExecutablePath + ".config";
			// The file path is the executable path plus ".config", e.g. app.exe gives
			// app.exe.config; errors from loading it are not handled by the try below.
			doc.Load(myFileName);

			// update the DB NAME value.
			XmlNode node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.Database + "']/@value" );
			node.Value = this.tbDatabase.Text;

			// update the server value.
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.Server + "']/@value" );
			node.Value = this.tbServerName.Text;

			// update the UID value.
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.UserID + "']/@value" );
			node.Value = this.tbUserID.Text;

			// update the PWD value.
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.Password + "']/@value" );
			node.Value = this.tbPassword.Text;

			// udpate the Reports Directory value
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.ReportsDir + "']/@value" );
			// A trailing backslash is always ensured, e.g. "D:\Rep" is stored as "D:\Rep\".
			if (tbReportsDir.Text.EndsWith("\\"))
				node.Value = tbReportsDir.Text;
			else
				node.Value = tbReportsDir.Text + "\\";
			
			// update the preview barcode check button
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.PreviewBarcode + "']/@value" );
			// Writes "Y" or "N", matching the "Y" test used when the form loads.
			if (cbxBarCode.Checked)
				node.Value = "Y";
			else
				node.Value = "N";

			// update the preview goods in check button
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.PreviewGoodsIn + "']/@value" );
			if (cbxGoodsIn.Checked)
				node.Value = "Y";
			else
				node.Value = "N";

			// update the preview proposed stock adj check button
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.PreviewStkAdj + "']/@value" );
			if (cbxProposedStkAdj.Checked)
				node.Value = "Y";
			else
				node.Value = "N";

			// update the configured flag
			node = doc.SelectSingleNode("configuration/appSettings/add[@key='" + AppSettingKeys.Configured + "']/@value" );
			// Marks the program as configured on every update.
			node.Value = "Y";
			try
			{
				// On a failed save the error is shown, the program stays open and the file keeps
				// its old contents.
				doc.Save(myFileName);
				// Exit runs only after a successful save.
				System.Windows.Forms.Application.Exit();
			}
			catch (Exception ex)
			{
				MessageBox.Show("The following error occurred:\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
