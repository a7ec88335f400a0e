/*
 * Exercises the customer receipt window end to end. Each test gets a fresh form from
 * Program.Start, reloads data.sql into the configured database over ODBC, and shows the form.
 * Tests act like a user: they set private text boxes found by reflection, click buttons and edit
 * grid cells, then read grid columns and total boxes as strings. xUnit builds a new instance of
 * the class for each test, so the constructor and Dispose bracket every test.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MODOEUPDTCREC;
using Xunit;

// Runs the window as Program opens it, against the erp database loaded with data.sql.
public class OEUpdtCRECTests : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so dsnCompStr is already read from
    /// the settings when the constructor opens its connection.
    /// </summary>
    private readonly OEUpdtCREC form = Program.Start();

    public OEUpdtCRECTests()
    {
        using (var conn = new OdbcConnection(DBFunctions.dsnCompStr))
        {
            conn.Open();
            // The script is read from the test output directory, so it must be copied there with
            // the build; the whole file runs as one command.
            new OdbcCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.sql")), conn).ExecuteNonQuery();
        }
        form.Show();
    }

    public void Dispose() => form.Dispose();

    /// <summary>
    /// GetField returns null for an unknown name, so renaming a form field makes this throw
    /// NullReferenceException rather than fail an assertion.
    /// </summary>
    private T Get<T>(string name) => (T)typeof(OEUpdtCREC).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    private DataGridView Grid => Get<DataGridView>("DataGridView1");

    /// <summary>
    /// Convert.ToString turns an empty cell into an empty string, and numbers compare in their
    /// default text form, e.g. 1199.5.
    /// </summary>
    private string[] Column(string name) => Grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[name].Value)).ToArray();

    /// <summary>
    /// Only the customer, voucher type and number are set; brancode keeps whatever the test left in
    /// it.
    /// </summary>
    private void Show(string custcode, string vochno)
    {
        Get<TextBox>("custcode").Text = custcode;
        Get<TextBox>("vochtype").Text = "CR";
        Get<TextBox>("vochno").Text = vochno;
        Get<Button>("ShowOutsInvc").PerformClick();
    }

    /// <summary>
    /// Edits go through the editing control and EndEdit so the grid raises CellEndEdit, the form's
    /// recalculation hook; setting Cell.Value directly would skip it.
    /// </summary>
    private void Edit(int row, string column, string text)
    {
        Grid.CurrentCell = Grid.Rows[row].Cells[column];
        Grid.BeginEdit(true);
        Grid.EditingControl.Text = text;
        Grid.EndEdit();
    }

    [Fact]
    public void StartsReadyForAReceipt()
    {
        Assert.True(form.Visible);
        Assert.Equal(OEUpdtCREC.Mode.Add, form.AddMode);
        Assert.Equal(new[] { "whtaxpct", "whtaxamnt", "collamnt", "discamnt" },
            Grid.Columns.Cast<DataGridViewColumn>().Where(c => !c.ReadOnly).Select(c => c.Name));
        Assert.Equal(10, Grid.ColumnCount);
    }

    [Fact]
    public void ShowsTheCustomersOutstandingInvoices()
    {
        Show("C001", "R1");
        // The second click checks that the grid is refilled rather than appended to, so there are
        // still three rows.
        Show("C001", "R1");
        Assert.Equal(new[] { "1", "2", "3" }, Column("srno"));
        Assert.Equal(new[] { "INV1", "INV2", "INV3" }, Column("invno"));
        Assert.Equal(new[] { "1000", "2500", "400" }, Column("invamnt"));
        Assert.Equal(Column("invamnt"), Column("valueaftercoll"));
        Assert.Equal("3900", Get<TextBox>("totinvamnt").Text);
        Assert.Equal("3900", Get<TextBox>("totvalueafterdisc").Text);
    }

    [Fact]
    public void OtherVouchersLinesCountButCancelledOnesDoNot()
    {
        Show("C001", "R2");
        Assert.Equal(new[] { "INV2", "INV3" }, Column("invno"));
        Assert.Equal(new[] { "500", "400" }, Column("invamnt"));
    }

    [Fact]
    public void TaxPercentRecalculatesTheRowAndTotals()
    {
        Show("C002", "R1");
        Edit(0, "whtaxpct", "5");
        Assert.Equal(new[] { "500", "0" }, Column("whtaxamnt"));
        Assert.Equal(new[] { "9505", "700" }, Column("valueafterdisc"));
        Assert.Equal("500", Get<TextBox>("totwhtaxamnt").Text);
        Assert.Equal("10205", Get<TextBox>("totvalueafterdisc").Text);
    }

    [Fact]
    public void EachDeductionRecalculatesTheBalancesAfterIt()
    {
        Show("C001", "R1");
        Edit(1, "whtaxamnt", "200");
        Edit(1, "collamnt", "1000");
        Edit(1, "discamnt", "100.5");
        // Traced for INV2: 2500 - 200 tax = 2300, less 1000 collected = 1300, less 100.5 discount
        // = 1199.5; the grand balance is 3900 - 1300.5 = 2599.5.
        Assert.Equal("2300", Column("valueafterwhtax")[1]);
        Assert.Equal("1300", Column("valueaftercoll")[1]);
        Assert.Equal("1199.5", Column("valueafterdisc")[1]);
        Assert.Equal("1000", Get<TextBox>("totcollamnt").Text);
        Assert.Equal("100.5", Get<TextBox>("totdiscamnt").Text);
        Assert.Equal("2599.5", Get<TextBox>("totvalueafterdisc").Text);
    }

    [Fact]
    public void DeletingARowTakesItOutOfTheTotals()
    {
        Show("C001", "R1");
        Grid.CurrentCell = Grid.Rows[1].Cells["invno"];
        Grid.Rows[1].Selected = true;
        // Deleting through the Delete key path mimics the keyboard; the totals then drop INV2's
        // 2500, leaving 3900 - 2500 = 1400.
        typeof(DataGridView).GetMethod("ProcessDeleteKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Grid, new object[] { Keys.Delete });
        Assert.Equal(new[] { "INV1", "INV3" }, Column("invno"));
        Assert.Equal("1400", Get<TextBox>("totinvamnt").Text);
    }

    [Fact]
    public void DistributeSpreadsTheAmountFromTheTop()
    {
        Show("C001", "R1");
        Get<TextBox>("amount").Text = "3000";
        Get<Button>("DistAmount").PerformClick();
        // 3000 pays INV1's 1000 in full, leaves 2000 for INV2's 2500 and nothing for INV3; after
        // 200 tax on INV2 the balance becomes 2500 - 200 - 2000 = 300.
        Assert.Equal(new[] { "1000", "2000", "0" }, Column("collamnt"));
        Assert.Equal(new[] { "0", "500", "400" }, Column("valueafterdisc"));
        Assert.Equal("3000", Get<TextBox>("totcollamnt").Text);
        Edit(1, "whtaxamnt", "200");
        Get<Button>("DistAmount").PerformClick();
        Assert.Equal(new[] { "1000", "2000", "0" }, Column("collamnt"));
        Assert.Equal(new[] { "0", "300", "400" }, Column("valueafterdisc"));
        Get<TextBox>("amount").Text = "";
        Get<Button>("DistAmount").PerformClick();
        Assert.Equal(new[] { "0", "0", "0" }, Column("collamnt"));
    }

    [Fact]
    public void PrintsTheSavedVouchersCustomerLines()
    {
        var controller = new PreviewPrintController();
        // PreviewPrintController keeps the pages instead of sending them to a printer, so the page
        // count can be checked.
        Get<PrintDocument>("PrintDocument1").PrintController = controller;
        Get<TextBox>("brancode").Text = "1";
        Get<TextBox>("vochtype").Text = "CR";
        Get<TextBox>("vochno").Text = "R1";
        Get<Button>("cmdPrnt").PerformClick();
        Assert.Single(controller.GetPreviewPageInfo());
        Assert.Equal(new[] { "2", "3" }, Get<DataTable>("RptTable").Rows.Cast<DataRow>().Select(r => Convert.ToString(r["tranno"])));
    }

    [Fact]
    public void AMissingVoucherIsReportedAndNotPrinted()
    {
        Form shown = null;
        // A modal window would block PerformClick; the timer ticks inside its message loop,
        // records the first open form other than the test's own and closes it so the click
        // returns.
        var timer = new Timer { Interval = 300, Enabled = true };
        timer.Tick += (s, e) => { shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form); shown?.Close(); };
        Get<TextBox>("brancode").Text = "1";
        Get<TextBox>("vochtype").Text = "CR";
        Get<TextBox>("vochno").Text = "R9";
        Get<Button>("cmdPrvw").PerformClick();
        timer.Dispose();
        Assert.NotNull(shown);
        Assert.Null(Get<DataTable>("RptTable"));
    }
}
