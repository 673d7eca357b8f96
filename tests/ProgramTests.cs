/*
 * Tests of the main window's menus, configuration, reports and stock-take reference removal, plus
 * a Main that lets this assembly run as the program. The configuration tests copy the build folder
 * to a temporary directory and write a .config there. They then start that copy under mono with an
 * argument and read the saved .config once the process exits. Main opens the main window, answers
 * the Configuration dialog with Update and the notices after it with OK. The other tests drive an
 * in-process window through UI and Dialogs after reseeding the database.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace cyriLix.Tests
{
	public class ProgramTests
	{
		/// <summary>Run as a copy of the program's folder (see RunConfigurationUpdate): the user
		/// presses Update on the Configuration dialog and OK on the restart notice. The dialog
		/// opens by itself on an unconfigured program, or from the menu with the argument "menu".
		/// With "locked" the .config is held open, as by another program, so it can't be saved: the
		/// dialogs seen are printed, and the user closes the dialog.</summary>
		static void Main(string[] args)
		{
			// The file is opened with read-only sharing, so the dialog's save cannot write it
			// while it is held.
			FileStream held = null;
			if (Array.IndexOf(args, "locked") >= 0)
				held = File.Open(Application.ExecutablePath + ".config", FileMode.Open, FileAccess.Read, FileShare.Read);
			mainForm form = new mainForm();
			if (Array.IndexOf(args, "menu") >= 0)
				form.Shown += delegate { form.BeginInvoke(new MethodInvoker(delegate { UI.Menu(form, "&Configuration"); })); };
			// Declared first so that the action below can read dialogs.Seen.
			Dialogs dialogs = null;
			dialogs = new Dialogs((Action<Form>)delegate(Form config)
				{
					UI.Click(config, "btnUpdate");
					if (held == null)
						return;
					// This goes to standard output, which RunConfigurationUpdate captures and
					// returns to the test.
					Console.WriteLine(string.Join(Environment.NewLine, dialogs.Seen.ToArray()));
					// Closing the dialog after a failed save lets the run reach its end.
					config.Close();
				}, "OK", "OK");
			// Disposing stops the answering timer once the message loop ends.
			using (dialogs)
				Application.Run(form);
		}

		[Fact]
		public void ConfigurationUpdateRewritesTheConfig()
		{
			string dir;
			// Setting configured to N makes the Configuration dialog open by itself at start.
			RunConfigurationUpdate("", out dir, "configured", "N");
			XmlDocument doc = Saved(dir);
			Assert.Equal("Y", Setting(doc, "configured").Value);
			// reportsdir was written as C:\ before the run, so this proves Update replaced it with
			// the copy's folder plus Reports.
			Assert.Equal(dir + "\\Reports\\", Setting(doc, "reportsdir").Value);
			Assert.Equal("127.0.0.1,14331", Setting(doc, "server").Value);
			Assert.Equal("tests", Setting(doc, "uid").Value);
			Assert.Equal("N", Setting(doc, "previewbarcode").Value);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void ConfigurationUpdateFromTheMenuEndsTheProgram()
		{
			string dir;
			// Setting configured to Y means no dialog opens at start; the menu argument opens it,
			// and the process must still exit within the wait.
			RunConfigurationUpdate("menu", out dir, "configured", "Y");
			Assert.Equal(dir + "\\Reports\\", Setting(Saved(dir), "reportsdir").Value);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void AFirstStartWithNoDatabaseSettingsOpensConfiguration()
		{
			string dir;
			// All four database settings are emptied, on top of configured N.
			RunConfigurationUpdate("", out dir, "configured", "N", "server", "", "database", "", "uid", "", "pwd", "");
			Assert.Equal("Y", Setting(Saved(dir), "configured").Value);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void AConfigurationThatCannotBeSavedSaysSo()
		{
			// (Mono empties a file that it fails to open for a save, so the .config isn't looked at.)
			string dir;
			// Here the dialogs seen come back as printed text, and the error box must be among
			// them.
			string said = RunConfigurationUpdate("locked", out dir, "configured", "N");
			Assert.Contains("Error: The following error occurred:", said);
			Directory.Delete(dir, true);
		}

		/// <summary>Update writes beside Application.ExecutablePath, so the program runs from a copy
		/// of this folder in a process of its own (see Main), with the tests' database and the
		/// settings given as key, value pairs; returns what it printed once it exits.</summary>
		private static string RunConfigurationUpdate(string arg, out string dir, params string[] settings)
		{
			Db.Seed();
			// A fresh directory per run keeps copies and configs from different tests apart.
			dir = Path.Combine(Path.GetTempPath(), "cyriLix-config-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
				File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
			// The copy runs as cyriLix.Tests.exe, so its config takes that name; it starts from
			// the program's cyriLix.exe.config.
			string config = Path.Combine(dir, "cyriLix.Tests.exe.config");
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(dir, "cyriLix.exe.config"));
			// The server, database, uid and pwd values come from this process's own settings, so
			// the child reaches the same database.
			foreach (string key in new[] { "server", "database", "uid", "pwd" })
				Setting(doc, key).Value = System.Configuration.ConfigurationSettings.AppSettings[key];
			// The extra settings come in key, value pairs: settings[i] is the key and settings[i +
			// 1] is its value.
			for (int i = 0; i < settings.Length; i += 2)
				Setting(doc, settings[i]).Value = settings[i + 1];
			Setting(doc, "reportsdir").Value = "C:\\";
			doc.Save(config);

			string args = Path.Combine(dir, "cyriLix.Tests.exe") + " " + arg;
			Process child = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardOutput = true });
			// Reading the output asynchronously before the wait keeps a full pipe from blocking
			// the child.
			System.Threading.Tasks.Task<string> output = child.StandardOutput.ReadToEndAsync();
			// Waits up to 60000 ms; a child still running then is killed and the assertion fails.
			bool exited = child.WaitForExit(60000);
			if (!exited)
				child.Kill();
			Assert.True(exited);
			return output.Result;
		}

		private static XmlDocument Saved(string dir)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(dir, "cyriLix.Tests.exe.config"));
			return doc;
		}

		private static XmlAttribute Setting(XmlDocument doc, string key)
		{
			// Returns the value attribute of the appSettings add element with that key, or null
			// when there is none.
			return (XmlAttribute)doc.SelectSingleNode("configuration/appSettings/add[@key='" + key + "']/@value");
		}

		[Fact]
		public void RemoveStockTakeReferenceRemovesThatBatchsCounts()
		{
			Db.Seed();
			string[] before = null, after = null;
			using (mainForm form = UI.Open())
			using (Dialogs dialogs = new Dialogs((Action<Form>)delegate(Form remove)
				{
					ComboBox references = UI.Find<ComboBox>(remove, "cmbUploadReference");
					before = UI.Column(references.DataSource, "BatchRef");
					// Index 1 is B2 in the list B1, B2.
					references.SelectedIndex = 1;
					UI.Click(remove, "btnRemoveUploadRef");
					after = UI.Column(references.DataSource, "BatchRef");
					remove.Close();
				}, "Yes"))
			{
				UI.Menu(form, "&Options", "&Remove Stock Take Reference");
				Assert.Equal(new[] { "B1", "B2" }, before);
				Assert.Equal(new[] { "B1" }, after);
				Assert.Equal("Remove Reference: Remove Reference 'B2'. Are you sure ?", dialogs.Seen[1]);
				// B2's two rows, for dispositions S and D, are gone, while B1's three rows remain.
				Assert.Equal(0, Db.Scalar("SELECT COUNT(*) FROM HandsetStockTakeResults WHERE BatchRef = 'B2'"));
				Assert.Equal(3, Db.Scalar("SELECT COUNT(*) FROM HandsetStockTakeResults WHERE BatchRef = 'B1'"));
			}
		}

		[Fact]
		public void FreeServerMemoryRunsTheCacheClearing()
		{
			Db.Seed();
			using (mainForm form = UI.Open())
			using (Dialogs dialogs = new Dialogs("Yes", "OK"))
			{
				// Yes confirms the action, and OK answers the success box whose text is checked.
				UI.Menu(form, "&Options", "&Free Server Memory");
				Assert.Equal("Database Maintenance: Executed Successfully!", dialogs.Seen[1]);
			}
		}

		[Fact]
		public void AboutShowsTheTitleAndVersion()
		{
			Db.Seed();
			string title = null, version = null;
			using (mainForm form = UI.Open())
			using (new Dialogs((Action<Form>)delegate(Form about)
				{
					title = UI.Find<Label>(about, "lblTitle").Text;
					version = UI.Find<Label>(about, "lblVersion").Text;
					UI.Click(about, "btnOK");
				}))
				UI.Menu(form, "A&bout");
			Assert.Equal("fenroza :: Sample Stores", title);
			// The label shows Application.ProductVersion prefixed with Version.
			Assert.Equal("Version 1.0.0", version);
		}

		[Fact]
		public void ExitClosesTheProgram()
		{
			Db.Seed();
			mainForm form = UI.Open();
			UI.Menu(form, "&File", "&Exit");
			Application.DoEvents();
			Assert.DoesNotContain(form, System.Linq.Enumerable.Cast<Form>(Application.OpenForms));
		}

		[Fact]
		public void PreviewShowsTheReportPage()
		{
			// Each key names a report parameter; the page lists it as name = value.
			Hashtable parameters = new Hashtable();
			parameters.Add("reference", "GRN1");
			string page = null;
			using (new Dialogs((Action<Form>)delegate(Form preview)
				{
					// The test reads the text held by the first control's first child of the
					// preview.
					page = preview.Controls[0].Controls[0].Text;
					preview.Close();
				}))
				new report("Reports/GoodsIn.rpt", parameters).ShowDialog();
			Assert.Contains("Report: GoodsIn.rpt", page);
			Assert.Contains("reference = GRN1", page);
		}

		[Fact]
		public void AMissingReportSaysSoAndPrintsNothing()
		{
			Db.Seed();
			// The current directory is moved so the report cannot be found, then restored in
			// finally for later tests.
			string reports = Environment.CurrentDirectory;
			using (mainForm form = UI.Open())
			using (Dialogs dialogs = new Dialogs("OK"))
			{
				UI.Printed();
				Environment.CurrentDirectory = Path.GetTempPath();
				try
				{
					// Index 1 selects the tab that holds the print button.
					UI.Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
					UI.Click(form, "PrintProposedStockAdjustments");
				}
				finally
				{
					Environment.CurrentDirectory = reports;
				}
				Assert.StartsWith("Report Load Error: Unable to find report:", dialogs.Seen[0]);
				// An empty result means nothing was appended to the printer file.
				Assert.Equal("", UI.Printed());
			}
		}
	}
}
