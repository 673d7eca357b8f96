/*
 * xUnit tests of the main window's goods-in side. Each test reseeds the database through Db and
 * opens the form through UI. It then clicks buttons or sets selections, while Dialogs answers the
 * message boxes in order. Finally it checks the grids, the pages sent to the printer file and the
 * database rows.
 */
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace cyriLix.Tests
{
	public class GoodsInTests
	{
		[Fact]
		public void StartFillsTheGoodsInAndStockTakeTabs()
		{
			// Seed resets every table these tests touch. GRN1 holds P100 x4 and H200 SN0002 x1,
			// and GRN2 holds A300 x3.
			Db.Seed();
			using (mainForm form = UI.Open())
			{
				Assert.Equal("fenroza :: Sample Stores", form.Text);
				// The list is ordered, so GRN1 comes first and is the reference selected at start.
				Assert.Equal(new[] { "GRN1", "GRN2" }, UI.Column(UI.Find<ComboBox>(form, "cmbGoodsInReferenceNumbers").DataSource, "ReferenceNo"));
				DataGrid receipts = UI.Find<DataGrid>(form, "dgReceipts");
				// These are GRN1's two lines, compared in the grid's order, with H200 before P100.
				Assert.Equal(new[] { "H200", "P100" }, UI.Column(receipts.DataSource, "ItemNumber"));
				Assert.Equal(2, receipts.VisibleRowCount);
				// The stock take opens on Free stock of items with no analysis.
				Assert.Equal(new[] { "H200", "P100" }, UI.Column(UI.Find<DataGrid>(form, "dgStockTakeResults").DataSource, "ItemNumber"));
				// The count box agrees with the two rows of the stock take grid.
				Assert.Equal("2", UI.Find<TextBox>(form, "tbItemCount").Text);
			}
		}

		[Fact]
		public void PickingAReferenceShowsItsLinesAndRefreshReloads()
		{
			Db.Seed();
			using (mainForm form = UI.Open())
			{
				// Index 1 is GRN2, whose one line is A300.
				UI.Find<ComboBox>(form, "cmbGoodsInReferenceNumbers").SelectedIndex = 1;
				Assert.Equal(new[] { "A300" }, UI.Column(UI.Find<DataGrid>(form, "dgReceipts").DataSource, "ItemNumber"));

				// The row is added behind the form's back, so only the refresh click brings GRN3
				// into the list.
				Db.Query("INSERT INTO GoodsIn (ReferenceNo, ItemNumber, SerialNumber, Quantity) VALUES ('GRN3', 'P100', '', 1)");
				UI.Click(form, "refresh");
				Assert.Equal(new[] { "GRN1", "GRN2", "GRN3" }, UI.Column(UI.Find<ComboBox>(form, "cmbGoodsInReferenceNumbers").DataSource, "ReferenceNo"));
			}
		}

		[Fact]
		public void PostReceiptPrintsValuesAndPostsEveryLine()
		{
			Db.Seed();
			// Printed deletes the file it reads, so this first call clears whatever earlier tests
			// printed.
			UI.Printed();
			using (mainForm form = UI.Open())
			using (new Dialogs("Yes"))
			{
				// The single Yes answers the first box, the bar-code question. Because of that
				// answer, both BarCodes.rpt and GoodsIn.rpt print for GRN1.
				UI.Click(form, "PostReceipt");
				string printed = UI.Printed();
				Assert.Contains("Report: BarCodes.rpt" + System.Environment.NewLine + "reference = GRN1", printed);
				Assert.Contains("Report: GoodsIn.rpt" + System.Environment.NewLine + "reference = GRN1", printed);
				// The value is 4 x P100 at 2.5 (10) plus 1 x H200 at 100, which gives 110, using
				// each item's third Items column.
				Assert.Equal(110.0, Db.Scalar("SELECT GoodsInValue FROM GoodsInValues WHERE ReferenceNo = 'GRN1'"));
				// The free P100 stock was 5; adding the 4 received gives 9.
				Assert.Equal(9, Db.Scalar("SELECT Quantity FROM StockLevels WHERE ItemNumber = 'P100' AND Disposition = 'S'"));
				// SN0002 had no stock row before; posting gives it one with quantity 1.
				Assert.Equal(1, Db.Scalar("SELECT Quantity FROM StockLevels WHERE SerialNumber = 'SN0002' AND Disposition = 'S'"));
				Assert.Equal(2, Db.Scalar("SELECT COUNT(*) FROM GoodsIn WHERE ReferenceNo = 'GRN1' AND Posted = 1 AND LabelRequired = 1"));
				// A posted reference drops out of the list, so only GRN2 remains.
				Assert.Equal(new[] { "GRN2" }, UI.Column(UI.Find<ComboBox>(form, "cmbGoodsInReferenceNumbers").DataSource, "ReferenceNo"));
			}
		}

		[Fact]
		public void PostingWithoutBarCodesPrintsNoLabels()
		{
			Db.Seed();
			// With GRN2 gone, posting GRN1 leaves the list and the receipts grid empty.
			Db.Query("DELETE FROM GoodsIn WHERE ReferenceNo = 'GRN2'");
			UI.Printed();
			using (mainForm form = UI.Open())
			using (new Dialogs("No"))
			{
				UI.Click(form, "PostReceipt");
				// Focusing the emptied grid is the case checked here; the window must stay open.
				UI.Find<DataGrid>(form, "dgReceipts").Focus();
				Application.DoEvents();
				Assert.True(form.Visible, "focus on the empty grid closed the window");
				string printed = UI.Printed();
				Assert.DoesNotContain("BarCodes.rpt", printed);
				Assert.Contains("Report: GoodsIn.rpt", printed);
				Assert.Equal(2, Db.Scalar("SELECT COUNT(*) FROM GoodsIn WHERE ReferenceNo = 'GRN1' AND Posted = 1 AND LabelRequired = 0"));
			}
		}

		[Fact]
		public void APostThatFailsPartWaySaysSoAndPostsNothing()
		{
			Db.Seed();
			// The trigger fails any insert of a P100 stock level row, so posting GRN1 errors.
			Db.Refuse("INSERT", "StockLevels", "NEW.ItemNumber = 'P100'");
			using (mainForm form = UI.Open())
			using (Dialogs dialogs = new Dialogs("No", "OK", "No"))
			{
				UI.Click(form, "PostReceipt");
				// Seen[0] is the bar-code question and Seen[1] is the error box, answered OK.
				Assert.StartsWith("Error: The following error occurred:", dialogs.Seen[1]);
				// No line is marked posted and no value row exists, so the failed post left
				// nothing behind.
				Assert.Equal(0, Db.Scalar("SELECT COUNT(*) FROM GoodsIn WHERE Posted = 1"));
				Assert.Equal(0, Db.Scalar("SELECT COUNT(*) FROM GoodsInValues"));
				Assert.Equal(new[] { "GRN1", "GRN2" }, UI.Column(UI.Find<ComboBox>(form, "cmbGoodsInReferenceNumbers").DataSource, "ReferenceNo"));

				// With the trigger gone the same reference posts, and the third answer, No, serves
				// this second post.
				Db.Query("DROP TRIGGER refuse");
				UI.Click(form, "PostReceipt");
				Assert.Equal(2, Db.Scalar("SELECT COUNT(*) FROM GoodsIn WHERE ReferenceNo = 'GRN1' AND Posted = 1"));
			}
		}

		[Fact]
		public void RemoveReceiptRemovesTheReferencesLines()
		{
			Db.Seed();
			using (mainForm form = UI.Open())
			using (Dialogs dialogs = new Dialogs("Yes"))
			{
				UI.Click(form, "RemoveReceipt");
				Assert.Equal(0, Db.Scalar("SELECT COUNT(*) FROM GoodsIn WHERE ReferenceNo = 'GRN1'"));
				Assert.Equal(new[] { "GRN2" }, UI.Column(UI.Find<ComboBox>(form, "cmbGoodsInReferenceNumbers").DataSource, "ReferenceNo"));
				// Only the confirmation appears, because a removal that deletes rows shows no
				// further box.
				Assert.Single(dialogs.Seen);
			}
		}

		[Fact]
		public void RemovalsThatRemoveNothingSayTheyFailed()
		{
			Db.Seed();
			using (mainForm form = UI.Open())
			{
				using (Dialogs dialogs = new Dialogs("Yes", "OK"))
				{
					// The form still lists GRN1, but its rows are gone, so the removal deletes
					// nothing and warns.
					Db.Query("DELETE FROM GoodsIn WHERE ReferenceNo = 'GRN1'");
					UI.Click(form, "RemoveReceipt");
					Assert.Equal("Warning: Removal of Receipt Failed !", dialogs.Seen[1]);
				}
				// The action works the removal dialog. It picks B2 and deletes B2's rows just
				// before the button runs, so that removal finds nothing.
				using (Dialogs dialogs = new Dialogs((System.Action<Form>)delegate(Form remove)
					{
						UI.Find<ComboBox>(remove, "cmbUploadReference").SelectedIndex = 1;
						Db.Query("DELETE FROM HandsetStockTakeResults WHERE BatchRef = 'B2'");
						UI.Click(remove, "btnRemoveUploadRef");
						remove.Close();
					}, "Yes", "OK"))
				{
					UI.Menu(form, "&Options", "&Remove Stock Take Reference");
					// Seen[0] is the dialog itself, Seen[1] is its confirmation and Seen[2] is the
					// failure notice.
					Assert.Equal("Remove Reference: Removal of Reference 'B2' failed", dialogs.Seen[2]);
				}
			}
		}
	}
}
