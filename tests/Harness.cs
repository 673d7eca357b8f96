using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyriLix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cyriLix.Tests
{
	/// <summary>The tests' rows in the SQL Server stand-in, reached as the program reaches it.</summary>
	public static class Db
	{
		public static DataTable Query(string sql, params object[] args)
		{
			using (SqlConnection conn = new SqlConnection())
			{
				mainForm.setConnectionString(conn);
				SqlCommand cmd = new SqlCommand(sql, conn);
				for (int i = 0; i < args.Length; i++)
					cmd.Parameters.AddWithValue("@p" + i, args[i]);
				DataTable table = new DataTable();
				new SqlDataAdapter(cmd).Fill(table);
				return table;
			}
		}

		public static object Scalar(string sql, params object[] args)
		{
			DataTable table = Query(sql, args);
			return table.Rows.Count == 0 ? null : table.Rows[0][0];
		}

		/// <summary>Three items (one serially tracked, one under analysis ACC/CHG), their free stock,
		/// two upload batches counting free P100 twice (and once in disposition D), and two goods-in
		/// references; lifts a Refuse.</summary>
		public static void Seed()
		{
			Query(@"DROP TRIGGER IF EXISTS refuse; DELETE FROM Items; DELETE FROM StockLevels; DELETE FROM HandsetStockTakeResults;
				DELETE FROM StockTakeBatch; DELETE FROM GoodsIn; DELETE FROM GoodsInValues;
				DELETE FROM AnalysisCodes1; DELETE FROM AnalysisCodes2;
				INSERT INTO Items VALUES ('P100', 'Phone Case', 2.5, 9.99, 8.99, '', '', 0),
					('H200', 'Handset', 100, 199, 189, '', '', 1), ('A300', 'Charger', 5, 15, 14, 'ACC', 'CHG', 0);
				INSERT INTO AnalysisCodes1 VALUES ('ACC', 'Accessories');
				INSERT INTO AnalysisCodes2 VALUES ('ACC', 'CHG', 'Chargers');
				INSERT INTO StockLevels VALUES ('P100', '', 'S', 5), ('H200', 'SN0001', 'S', 1), ('A300', '', 'S', 10);
				INSERT INTO HandsetStockTakeResults (BatchRef, ItemNumber, SerialNumber, Disposition, Quantity)
					VALUES ('B1', 'P100', '', 'S', 2), ('B2', 'P100', '', 'S', 1), ('B1', 'H200', 'SN0001', 'S', 1), ('B1', 'A300', '', 'S', 7), ('B2', 'P100', '', 'D', 4);
				INSERT INTO GoodsIn (ReferenceNo, ItemNumber, SerialNumber, Quantity)
					VALUES ('GRN1', 'P100', '', 4), ('GRN1', 'H200', 'SN0002', 1), ('GRN2', 'A300', '', 3)");
		}

		/// <summary>The database fails the INSERTs or UPDATEs of a table's rows that fit the
		/// condition, until Seed or "DROP TRIGGER refuse".</summary>
		public static void Refuse(string change, string table, string condition)
		{
			Query("CREATE TRIGGER refuse BEFORE " + change + " ON " + table + " WHEN " + condition
				+ " BEGIN SELECT RAISE(ABORT, 'refused'); END");
		}
	}

	/// <summary>Answers the message boxes and dialogs that the program opens, in order, from a
	/// WinForms timer, as a user clicking their buttons would; records what each one said.</summary>
	public class Dialogs : IDisposable
	{
		private Timer timer = new Timer();
		private Queue<object> answers;
		private List<Form> handled = new List<Form>();
		public List<string> Seen = new List<string>();

		/// <summary>Each answer is a button's text, or an Action&lt;Form&gt; that works the dialog.</summary>
		public Dialogs(params object[] answers)
		{
			this.answers = new Queue<object>(answers);
			timer.Interval = 100;
			timer.Tick += new EventHandler(Tick);
			timer.Start();
		}

		private void Tick(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!form.Modal || !form.Visible || handled.Contains(form) || answers.Count == 0)
					continue;
				handled.Add(form);
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Seen.Add(form.Text + ": " + (text == null ? "" : text.GetValue(form)));
				object answer = answers.Dequeue();
				if (answer is Action<Form>)
					form.BeginInvoke(new MethodInvoker(delegate { ((Action<Form>)answer)(form); }));
				else
					foreach (Control control in form.Controls)
						if (control is Button && control.Text.Replace("&", "") == (string)answer)
							((Button)control).PerformClick();
			}
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}

	public static class UI
	{
		static UI()
		{
			Environment.SetEnvironmentVariable("REPORT_PRINTER_FILE", Path.GetFullPath("printed.txt"));
		}

		/// <summary>The main window as the program opens it: built, then shown, which runs Load.</summary>
		public static mainForm Open()
		{
			// Load opens diag.txt for the process's trace; close what an earlier window opened.
			foreach (System.Diagnostics.TraceListener listener in System.Diagnostics.Trace.Listeners)
				listener.Close();
			System.Diagnostics.Trace.Listeners.Clear();
			mainForm form = new mainForm();
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true)[0];
		}

		public static void Click(Control root, string name)
		{
			Find<Button>(root, name).PerformClick();
		}

		public static void Menu(Form form, params string[] path)
		{
			Menu menu = form.Menu;
			foreach (string text in path)
				menu = menu.MenuItems.Cast<MenuItem>().First(item => item.Text == text);
			((MenuItem)menu).PerformClick();
		}

		/// <summary>The values of one column of a grid's or list's rows.</summary>
		public static string[] Column(object source, string column)
		{
			return ((DataTable)source).Rows.Cast<DataRow>().Select(row => row[column].ToString()).ToArray();
		}

		/// <summary>What the report printer stand-in printed since the last call.</summary>
		public static string Printed()
		{
			string file = Environment.GetEnvironmentVariable("REPORT_PRINTER_FILE");
			string text = File.Exists(file) ? File.ReadAllText(file) : "";
			File.Delete(file);
			return text;
		}
	}
}
