/*
 * Tests that drive the main window's Stock Take tab through its own controls, then check the grid,
 * text boxes, message-box texts, printed report output and database rows. Each test opens a
 * freshly seeded form with OpenStockTake, acts through the helpers that select a row, type an
 * actual quantity and click Apply, and reads the result back through Stored, which sees only
 * Disposition 'S' rows. A Dialogs instance holds the answers for the message boxes in the order
 * they appear, and its Seen list records each text shown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace cyriLix.Tests
{
	public class StockTakeTests
	{
		/// <summary>The main window on its Stock Take tab, as a user opens it.</summary>
		private static mainForm OpenStockTake()
		{
			// Seeding comes before opening so the form loads the known test batch.
			Db.Seed();
			mainForm form = UI.Open();
			// Index 1 is the Stock Take tab; DoEvents lets queued messages from the tab switch run
			// before controls are read.
			UI.Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
			Application.DoEvents();
			return form;
		}

		private static string[] Items(Form form)
		{
			return UI.Column(UI.Find<DataGrid>(form, "dgStockTakeResults").DataSource, "ItemNumber");
		}

		private static void SelectRow(Form form, int row)
		{
			UI.Find<DataGrid>(form, "dgStockTakeResults").CurrentRowIndex = row;
		}

		private static void EnterActual(Form form, int row, string actual)
		{
			SelectRow(form, row);
			UI.Find<TextBox>(form, "tbNewAdjustment").Text = actual;
			UI.Click(form, "btnApply");
		}

		private static object Stored(string column, string item)
		{
			// The column name is joined into the SQL text, so callers pass fixed column names; the
			// item number goes in as parameter @p0.
			return Db.Scalar("SELECT " + column + " FROM StockTakeBatch WHERE ItemNumber = @p0 AND Disposition = 'S'", item);
		}

		[Fact]
		public void StockTakeListsTheFilteredBatchAndFollowsTheSelectedRow()
		{
			using (mainForm form = OpenStockTake())
			{
				// Index 1 of the first filter is "%", which widens the default two rows (H200,
				// P100) to all three.
				UI.Find<ComboBox>(form, "cmbAnalysis1").SelectedIndex = 1;
				Assert.Equal(new[] { "A300", "H200", "P100" }, Items(form));
				Assert.Equal("3", UI.Find<TextBox>(form, "tbItemCount").Text);
				SelectRow(form, 2);
				Assert.Equal("P100", UI.Find<TextBox>(form, "tbItemNumber").Text);
				Assert.Equal("Phone Case", UI.Find<TextBox>(form, "tbDescription").Text);
				Assert.Equal("5", UI.Find<TextBox>(form, "tbExpectedQty").Text);
				Assert.Equal("3", UI.Find<TextBox>(form, "tbCountedQty").Text);
				// Proposed adjustment is counted minus expected: 3 - 5 = -2.
				Assert.Equal("-2", UI.Find<TextBox>(form, "tbProposedAdj").Text);
			}
		}

		[Fact]
		public void AnalysisFiltersChooseTheRows()
		{
			using (mainForm form = OpenStockTake())
			{
				ComboBox analysis1 = UI.Find<ComboBox>(form, "cmbAnalysis1");
				ComboBox analysis2 = UI.Find<ComboBox>(form, "cmbAnalysis2");
				Assert.Equal(new[] { "", "%", "ACC" }, UI.Column(analysis1.DataSource, "AnalysisCode"));
				Assert.Equal(new[] { "%", "", "CHG" }, UI.Column(analysis2.DataSource, "AnalysisCode"));
				// With the first filter on "" and the second on "CHG", no item matches.
				analysis2.SelectedIndex = 2;
				Assert.Empty(Items(form));
				UI.Find<DataGrid>(form, "dgStockTakeResults").Focus();
				Application.DoEvents();
				// Giving focus to an empty grid must leave the window open.
				Assert.True(form.Visible, "focus on the empty grid closed the window");
				// "ACC" with "CHG" matches only A300; switching the second filter to "" then
				// matches nothing.
				analysis1.SelectedIndex = 2;
				Assert.Equal(new[] { "A300" }, Items(form));
				analysis2.SelectedIndex = 1;
				Assert.Empty(Items(form));
			}
		}

		[Fact]
		public void ActualQtyIsSavedWithItsProposedAdjustment()
		{
			using (mainForm form = OpenStockTake())
			{
				EnterActual(form, 1, "4");
				Assert.Equal(4, Stored("ActualQty", "P100"));
				// A count of 4 against an expected 5 stores -1.
				Assert.Equal(-1, Stored("ProposedAdj", "P100"));
				Assert.Equal("-1", UI.Find<TextBox>(form, "tbProposedAdj").Text);
			}
		}

		[Fact]
		public void AnActualQtyThatIsNotANumberOrNotSavedSaysSo()
		{
			using (mainForm form = OpenStockTake())
			using (Dialogs dialogs = new Dialogs("OK", "OK", "OK"))
			{
				// The non-numeric entry brings up the first error box; the trigger then makes the
				// update fail for the second, so the stored count stays 3.
				EnterActual(form, 1, "four");
				Db.Refuse("UPDATE", "StockTakeBatch", "1");
				EnterActual(form, 1, "4");
				Assert.Equal(2, dialogs.Seen.Count);
				Assert.All(dialogs.Seen, seen => Assert.StartsWith("Error: The following error occurred:", seen));
				Assert.Equal(3, Stored("ActualQty", "P100"));

				// Dropping the trigger lets the same entry save normally.
				Db.Query("DROP TRIGGER refuse");
				EnterActual(form, 1, "4");
				Assert.Equal(4, Stored("ActualQty", "P100"));
			}
		}

		[Fact]
		public void SeriallyTrackedItemsTakeOnlyZeroOrOne()
		{
			using (mainForm form = OpenStockTake())
			using (Dialogs dialogs = new Dialogs("OK"))
			{
				// H200 is serially tracked, so 3 is rejected, the stored 1 is kept and the box is
				// reset to it.
				EnterActual(form, 0, "3");
				Assert.Equal(": For Serially Tracked Items please enter only 0 or 1.", dialogs.Seen[0]);
				Assert.Equal(1, Stored("ActualQty", "H200"));
				Assert.Equal("1", UI.Find<TextBox>(form, "tbNewAdjustment").Text);

				EnterActual(form, 0, "0");
				Assert.Equal(0, Stored("ActualQty", "H200"));
				// A count of 0 against an expected 1 gives -1 with no further message.
				Assert.Equal(-1, Stored("ProposedAdj", "H200"));
				Assert.Single(dialogs.Seen);
			}
		}

		[Fact]
		public void AStoredCountThatCannotBeLookedUpLeavesLaterCountsSaved()
		{
			using (mainForm form = OpenStockTake())
			using (new Dialogs("OK", "OK"))
			{
				// With H200's row gone, its count cannot be looked up; the box falls back to "0"
				// and P100 must still save.
				Db.Query("DELETE FROM StockTakeBatch WHERE ItemNumber = 'H200'");
				EnterActual(form, 0, "3");
				Assert.Equal("0", UI.Find<TextBox>(form, "tbNewAdjustment").Text);
				EnterActual(form, 1, "4");
				Assert.Equal(4, Stored("ActualQty", "P100"));
			}
		}

		[Fact]
		public void RefreshWithUpdateTickedAndConfirmedRebuildsTheCounts()
		{
			using (mainForm form = OpenStockTake())
			using (new Dialogs("Yes"))
			{
				EnterActual(form, 1, "4");
				// Refresh with the update box ticked, answered Yes, recounts P100 back to 3.
				UI.Click(form, "RefreshStockTakeGrid");
				Assert.Equal(3, Stored("ActualQty", "P100"));
			}
		}

		[Fact]
		public void RefreshKeepsManualCountsUnlessTickedAndConfirmed()
		{
			using (mainForm form = OpenStockTake())
			{
				EnterActual(form, 1, "4");
				using (new Dialogs("No"))
					UI.Click(form, "RefreshStockTakeGrid");
				Assert.Equal(4, Stored("ActualQty", "P100"));

				// With the box unticked, refresh asks nothing, keeps the manual 4 and returns the
				// grid to the default filter.
				UI.Find<CheckBox>(form, "cbXupdateActual").Checked = false;
				using (Dialogs dialogs = new Dialogs("Yes"))
				{
					UI.Click(form, "RefreshStockTakeGrid");
					Assert.Empty(dialogs.Seen);
				}
				Assert.Equal(4, Stored("ActualQty", "P100"));
				Assert.Equal(new[] { "H200", "P100" }, Items(form));
			}
		}

		[Fact]
		public void BreakDownListsTheSingleCountsOfAMultipleCount()
		{
			using (mainForm form = OpenStockTake())
			{
				Button breakDown = UI.Find<Button>(form, "btnShowBreakDown");
				SelectRow(form, 0);
				// H200 has a single count, so break down is off; P100 has two.
				Assert.False(breakDown.Enabled);
				SelectRow(form, 1);
				Assert.True(breakDown.Enabled);

				string[] batches = null;
				// The delegate handles the counts window when it opens, reading its batches and
				// closing it so PerformClick returns.
				using (new Dialogs((Action<Form>)delegate(Form counts)
					{
						batches = UI.Column(UI.Find<DataGrid>(counts, "dgCounts").DataSource, "BatchRef");
						counts.Close();
					}))
					breakDown.PerformClick();
				Assert.Equal(new[] { "B1", "B2" }, batches);

				UI.Find<ComboBox>(form, "cmbAnalysis2").SelectedIndex = 2;
				Assert.Empty(Items(form));
				Assert.False(breakDown.Enabled);
			}
		}

		[Fact]
		public void PrintProposedStockAdjustmentsPrintsTheFilters()
		{
			using (mainForm form = OpenStockTake())
			{
				// The discarded read sets an empty starting point for the next one.
				UI.Printed();
				UI.Click(form, "PrintProposedStockAdjustments");
				string printed = UI.Printed();
				Assert.Contains("Report: StockAdjustment.rpt", printed);
				Assert.Contains("ReportTitle = Proposed Stock Adjustments", printed);
				Assert.Contains("@Disposition = S", printed);
				Assert.Contains("Analysis1Desc = Items with No Analysis", printed);
				Assert.Contains("Analysis2Desc = Everything", printed);
				Assert.Contains("Table spGetBatchInfo on 127.0.0.1,14331/tests", printed);

				using (Dialogs dialogs = new Dialogs("OK"))
				{
					// An empty result reports an error and prints nothing.
					UI.Find<ComboBox>(form, "cmbAnalysis2").SelectedIndex = 2;
					UI.Click(form, "PrintProposedStockAdjustments");
					Assert.Equal("Error: No Adjustments to apply!", dialogs.Seen[0]);
				}
				Assert.Equal("", UI.Printed());
			}
		}

		[Fact]
		public void ApplyStockAdjustmentsMakesTheCountsTheStock()
		{
			using (mainForm form = OpenStockTake())
			using (Dialogs dialogs = new Dialogs("Yes", "OK"))
			{
				UI.Printed();
				// The first answer confirms the apply and the second dismisses the success
				// message.
				UI.Click(form, "ApplyStockAdjustments");
				Assert.Contains("Analysis Filter 1 = 'Items with No Analysis'", dialogs.Seen[0]);
				Assert.Equal("Adjust Stock: Adjustments applied.", dialogs.Seen[1]);
				string printed = UI.Printed();
				Assert.Contains("Report: StockAdjustmentSummary.rpt", printed);
				Assert.Contains("ReportTitle = Applied Stock Adjustments", printed);
				// P100 stock becomes its count of 3.
				Assert.Equal(3, Db.Scalar("SELECT Quantity FROM StockLevels WHERE ItemNumber = 'P100' AND Disposition = 'S'"));
				Assert.Equal(10, Db.Scalar("SELECT Quantity FROM StockLevels WHERE ItemNumber = 'A300'"));
				SelectRow(form, 1);
				// Row 1 now expects the new stock of 3.
				Assert.Equal("3", UI.Find<TextBox>(form, "tbExpectedQty").Text);
			}
		}

		[Fact]
		public void AFailedApplySaysSoAndChangesNoStock()
		{
			using (mainForm form = OpenStockTake())
			using (Dialogs dialogs = new Dialogs("Yes", "OK", "OK"))
			{
				// The refused insert makes the apply fail after confirmation, so P100 stock stays
				// at 5.
				Db.Refuse("INSERT", "StockLevels", "1");
				UI.Click(form, "ApplyStockAdjustments");
				Assert.StartsWith("Error: The following error occurred:", dialogs.Seen[1]);
				Assert.Equal(2, dialogs.Seen.Count);
				Assert.Equal(5, Db.Scalar("SELECT Quantity FROM StockLevels WHERE ItemNumber = 'P100' AND Disposition = 'S'"));
			}
		}
	}
}
