/*
 * A Windows Forms screen that lists a customer's outstanding invoices in a grid and lets the user
 * spread a received amount across them, with withholding tax and discount. It can also print or
 * preview a voucher read back from the ledger tables. ShowOutsInvc fills the grid from a ledger
 * query, and DistAmount and the CellEndEdit handler keep each row's running balances in step.
 * RefrTotal writes the column totals to the footer boxes after every change. Printing goes through
 * RefrPrnt, which must load RptTable before the PrintPage handler reads it; filling and editing
 * the grid only happen while AddMode is Add.
 */
#region Imports
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
#endregion

namespace MODOEUPDTCREC
{
    public partial class OEUpdtCREC : System.Windows.Forms.Form
    {
        /// <summary>
        /// View is 0 and Add is 1, so the handlers' AddMode &gt;= Mode.Add tests are true only in
        /// Add.
        /// </summary>
        public enum Mode { View, Add }

        // From Add up the grid is filled, edited and recalculated.
        public Mode AddMode;
        /// <summary>
        /// SQL text for the outstanding invoice query built in ShowOutsInvc; RefrPrnt builds its
        /// query in a local variable of the same name instead.
        /// </summary>
        private string MQuery;
        /// <summary>
        /// Serial number of the last row added by ShowOutsInvc, reset to zero each time it refills
        /// the grid.
        /// </summary>
        private int mtranno;
        // The lines of the voucher being previewed or printed.
        private DataTable RptTable;

        public OEUpdtCREC()
        {
            InitializeComponent();
            SetupGridView();
        }

        /// <summary>
        /// Rebuilds the ten grid columns from scratch, so any existing columns and their settings
        /// are dropped. Names and headers are paired by index and must stay the same length, and
        /// the names are the keys every other method uses to read and write cells.
        /// </summary>
        private void SetupGridView()
        {
            string[] names = { "srno", "invno", "invamnt", "whtaxpct", "whtaxamnt", "collamnt", "discamnt", "valueafterwhtax", "valueaftercoll", "valueafterdisc" };
            string[] headers = { "Sr No", "Invoice No", "Invoice Amount", "W/H Tax %", "W/H Tax Amount", "Collection", "Discount", "After W/H Tax", "After Collection", "Balance" };
            DataGridView1.Columns.Clear();
            for (int i = 0; i < names.Length; i++)
            {
                DataGridView1.Columns.Add(names[i], headers[i]);
                // Only the tax, collection and discount columns are entered by the user.
                DataGridView1.Columns[i].ReadOnly = i < 3 || i > 6;
            }
        }

        /// <summary>
        /// Adds up five columns over the grid rows and shows the sums in the footer boxes; the
        /// three intermediate balance columns are not totalled. Conversion.Val reads only the
        /// leading number of a cell's text, so text that does not start with a number counts as
        /// zero.
        /// </summary>
        private void RefrTotal()
        {
            double invamnt = 0, whtaxamnt = 0, collamnt = 0, discamnt = 0, valueafterdisc = 0;
            foreach (DataGridViewRow row in DataGridView1.Rows)
            {
                invamnt += Conversion.Val(row.Cells["invamnt"].Value);
                whtaxamnt += Conversion.Val(row.Cells["whtaxamnt"].Value);
                collamnt += Conversion.Val(row.Cells["collamnt"].Value);
                discamnt += Conversion.Val(row.Cells["discamnt"].Value);
                valueafterdisc += Conversion.Val(row.Cells["valueafterdisc"].Value);
            }
            totinvamnt.Text = Conversions.ToString(invamnt);
            totwhtaxamnt.Text = Conversions.ToString(whtaxamnt);
            totcollamnt.Text = Conversions.ToString(collamnt);
            totdiscamnt.Text = Conversions.ToString(discamnt);
            totvalueafterdisc.Text = Conversions.ToString(valueafterdisc);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, turning it's
        /// into it''s; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Recalculates the edited row's balance chain when the user leaves a cell: after tax is
        /// invoice minus tax, after collection is after tax minus collection, and balance is after
        /// collection minus discount. For example, 1000 with tax 50, collection 700 and discount 20
        /// gives 950, 250 and 230. In Add mode the totals are refreshed even when no recalculation
        /// ran.
        /// </summary>
        private void DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (AddMode >= Mode.Add)
            {
                if (!DataGridView1.ReadOnly & DataGridView1.RowCount > 0)
                {
                    this.txtMessage.Text = " ";
                    if (Microsoft.VisualBasic.Strings.UCase(DataGridView1.Columns[DataGridView1.CurrentCell.ColumnIndex].Name) == "LOCACODE")
                    {                       
                    }
                    else if (Microsoft.VisualBasic.Strings.UCase(DataGridView1.Columns[DataGridView1.CurrentCell.ColumnIndex].Name) == "ITEMCODE")
                    {
                    }
                    else
                    {
                        // The column is taken from CurrentCell rather than the event arguments,
                        // and its name is upper-cased to match the case labels against the grid's
                        // lowercase names.
                        switch (DataGridView1.Columns[DataGridView1.CurrentCell.ColumnIndex].Name.ToUpper()) 
                        {
                            case "WHTAXPCT":
                                double minvamnt = 0;
                                double mwhtaxpct = 0;
                                double mtaxvalue = 0;
                                minvamnt = Conversion.Val(DataGridView1.CurrentRow.Cells["invamnt"].Value);
                                mwhtaxpct = Conversion.Val(DataGridView1.CurrentRow.Cells["whtaxpct"].Value);
                                // The tax is rounded to whole units with Math.Round's default
                                // mode, which sends an exact .5 to the even neighbour (472.5
                                // becomes 472). It overwrites any tax amount typed earlier.
                                mtaxvalue = System.Math.Round(minvamnt * CommModule.Calc_Divide(mwhtaxpct, 100), 0);
                                DataGridView1.CurrentRow.Cells["whtaxamnt"].Value = mtaxvalue;
                                DataGridView1.CurrentRow.Cells["valueafterwhtax"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["invamnt"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["whtaxamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueaftercoll"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueafterwhtax"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["collamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueafterdisc"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueaftercoll"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["discamnt"].Value);

                                break;
                            // A typed tax amount is kept as entered; only the three balances after
                            // it are recomputed, and the final balance is rounded to two decimals.
                            case "WHTAXAMNT":
                               
                                DataGridView1.CurrentRow.Cells["valueafterwhtax"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["invamnt"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["whtaxamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueaftercoll"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueafterwhtax"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["collamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueafterdisc"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueaftercoll"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["discamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueafterdisc"].Value = System.Math.Round(Conversion.Val(DataGridView1.CurrentRow.Cells["valueafterdisc"].Value), 2);
                                break;
                            case "COLLAMNT":
                               
                                DataGridView1.CurrentRow.Cells["valueafterwhtax"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["invamnt"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["whtaxamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueaftercoll"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueafterwhtax"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["collamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueafterdisc"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueaftercoll"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["discamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueafterdisc"].Value = System.Math.Round(Conversion.Val(DataGridView1.CurrentRow.Cells["valueafterdisc"].Value), 2);
                                break;
                            case "DISCAMNT":
                              
                                // Starts from the stored after-tax value instead of recomputing
                                // it, so it depends on that cell having been set by ShowOutsInvc
                                // or by an earlier tax or collection edit.
                                DataGridView1.CurrentRow.Cells["valueaftercoll"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueafterwhtax"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["collamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueafterdisc"].Value = Conversion.Val(DataGridView1.CurrentRow.Cells["valueaftercoll"].Value) - Conversion.Val(DataGridView1.CurrentRow.Cells["discamnt"].Value);
                                DataGridView1.CurrentRow.Cells["valueafterdisc"].Value = System.Math.Round(Conversion.Val(DataGridView1.CurrentRow.Cells["valueafterdisc"].Value), 2);
                                break;
                        }
                    }
                }
                RefrTotal();
            }
        }

        /// <summary>
        /// Deleting a row changes the sums, so the footer is rebuilt.
        /// </summary>
        private void DataGridView1_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            RefrTotal();
        }

        private void cmdPrnt_Click(object sender, EventArgs e)
        {
            // 2 sends the voucher straight to the printer; the preview button below passes 1.
            RefrPrnt(2);
        }
        private void cmdPrvw_Click(object sender, EventArgs e)
        {
            RefrPrnt(1);
        }

        /// <summary>
        /// Reads the voucher named by vochtype, brancode and vochno into RptTable. It previews it
        /// when destout is 1 and prints it for any other value. The busy cursor is restored on
        /// every path, including a failed query, whose exception is rethrown to the caller.
        /// </summary>
        private void RefrPrnt(int destout)
        {
            TabControl1.SelectedTab = TabPage1;
            this.Cursor = Cursors.AppStarting;
            string MQuery;
            MQuery = "select b.vochtype,b.vochno,b.vochdate,";
            MQuery += "b.tranno,b.acctcode,c.acctdesc,b.refno,b.refdate,b.remarks,b.amount,b.drcrtype,b.drcrsign,b.dramount,b.cramount,";
            MQuery += "a.corrcode,d.acctdesc as corrdesc,a.cheqno,a.cheqdate,a.cheqdrwn ";
            // Each ledger line is joined to its voucher header and to the names of both its own
            // account and the header's counter account.
            MQuery += "from (((gltran b ";
            MQuery += "left join glmast a on a.brancode=b.brancode and a.vochtype=b.vochtype and a.vochno=b.vochno ) ";
            MQuery += "left join glaccts c on c.brancode=b.brancode and c.acctcode=b.acctcode ) ";
            MQuery += "left join glaccts d on d.brancode=a.brancode and d.acctcode=a.corrcode ) ";
            // Cancelled lines are those with a positive cancel flag; NULL and zero count as live.
            // The branch code goes through Val, so a non-numeric entry becomes 0.
            MQuery = MQuery + "where (b.iscancel is null or b.iscancel<=0) and b.vochtype='" + SqlText(vochtype.Text) + "' ";
            MQuery = MQuery + "and b.brancode=" + Conversions.ToString(Conversion.Val(brancode.Text)) + " and b.vochno='" + SqlText(vochno.Text) + "' ";
            // Drops the line posted to the counter account itself. Because the joins are left
            // joins, a line with no matching header also compares against NULL here and is
            // dropped.
            MQuery += "and b.acctcode<>a.corrcode ";
            MQuery += "order by b.tranno ";
            DataTable MyDataTable;
            try
            {
                MyDataTable = DBFunctions.getdata(DBFunctions.dsnCompType, DBFunctions.dsnCompStr, MQuery);
            }
            catch
            {
                this.Cursor = Cursors.Default;
                throw;
            }
            // With no rows, RptTable keeps its previous contents and nothing is printed.
            if (MyDataTable.Rows.Count <= 0)
            {
                this.Cursor = Cursors.Default;
                Interaction.MsgBox("Data not exist for selected criteria", MsgBoxStyle.OkOnly, null);
                return;
            }
            else
            {
                RptTable = MyDataTable;
                this.Cursor = Cursors.Default;
                if (destout == 1)
                {
                    PrintPreviewDialog prvw = new PrintPreviewDialog();
                    prvw.Document = PrintDocument1;
                    // The preview window opens with the same position and size as this form.
                    prvw.Bounds = Bounds;
                    prvw.ShowDialog();
                }
                else
                {
                    PrintDocument1.Print();
                }
            }
        }

        /// <summary>
        /// Draws the voucher on one page: a header from the first row only, then one line per row,
        /// then the debit and credit totals. Taking the header from one row relies on the query
        /// returning a single voucher. HasMorePages is never set, so the document ends after this
        /// page.
        /// </summary>
        private void PrintDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Positions are in points, from the top left corner of the page.
            e.Graphics.PageUnit = GraphicsUnit.Point;
            Font font = new Font("Arial", 8);
            DataRow head = RptTable.Rows[0];
            float x = 50, y = 50;
            e.Graphics.DrawString("Voucher: " + head["vochtype"] + " " + head["vochno"] + "   Date: " + Strings.Format(head["vochdate"], "dd/MM/yyyy"), font, Brushes.Black, x, y);
            e.Graphics.DrawString("Account: " + head["corrcode"] + " " + head["corrdesc"], font, Brushes.Black, x, y + 14);
            e.Graphics.DrawString("Cheque: " + head["cheqno"] + "   Date: " + Strings.Format(head["cheqdate"], "dd/MM/yyyy") + "   Drawn on: " + head["cheqdrwn"], font, Brushes.Black, x, y + 28);
            string[] fields = { "tranno", "acctcode", "acctdesc", "refno", "refdate", "remarks", "dramount", "cramount" };
            string[] headers = { "No", "Account", "Name", "Ref No", "Ref Date", "Remarks", "Debit", "Credit" };
            // Left offsets in points for each column, added to x. The fields, headers, tabs and
            // styles arrays are matched by index, and an empty style prints the value in its
            // general form.
            int[] tabs = { 0, 25, 75, 180, 230, 300, 390, 450 };
            string[] styles = { "", "", "", "", "dd/MM/yyyy", "", "0.00", "0.00" };
            y += 50;
            for (int i = 0; i < fields.Length; i++)
            {
                e.Graphics.DrawString(headers[i], font, Brushes.Black, x + tabs[i], y);
            }
            double totdramount = 0, totcramount = 0;
            foreach (DataRow row in RptTable.Rows)
            {
                // Each line sits 14 points below the last, so the first one lands 14 points under
                // the column headings.
                y += 14;
                for (int i = 0; i < fields.Length; i++)
                {
                    e.Graphics.DrawString(Strings.Format(row[fields[i]], styles[i]), font, Brushes.Black, x + tabs[i], y);
                }
                totdramount += Conversion.Val(row["dramount"]);
                totcramount += Conversion.Val(row["cramount"]);
            }
            y += 20;
            // The Total label lines up under Remarks, and the two sums under Debit and Credit.
            e.Graphics.DrawString("Total", font, Brushes.Black, x + tabs[5], y);
            e.Graphics.DrawString(Strings.Format(totdramount, "0.00"), font, Brushes.Black, x + tabs[6], y);
            e.Graphics.DrawString(Strings.Format(totcramount, "0.00"), font, Brushes.Black, x + tabs[7], y);
        }

        /// <summary>
        /// Refills the grid with the customer's invoices that still carry a positive balance, in
        /// Add mode only. Any collection, tax or discount already entered is lost, since the rows
        /// and columns are rebuilt.
        /// </summary>
        private void ShowOutsInvc_Click(object sender, EventArgs e)
        {
            if (AddMode >= Mode.Add)
            {
                DataGridView1.Rows.Clear();
                SetupGridView();
                // For each reference number, the derived table counts debits to the customer from
                // gltranlink as positive, credits as negative, and ledger lines on the customer's
                // account signed by drcrsign. The voucher being entered is left out of all three,
                // so its own entries do not reduce the balance shown. A 1000 debit and a 400
                // credit on one invoice give 600, which is listed; a net of 0 or less is not.
                this.MQuery = "select dt.Invno,sum(isnull(dt.Invamnt,0)) as Invamnt ";
                MQuery += "from (";
                MQuery += "select a.refno as Invno,a.dramount as invamnt ";
                MQuery = MQuery + "from gltranlink a where isnull(a.iscancel,0)<=0 and a.dracctcode='" + SqlText(Microsoft.VisualBasic.Strings.Trim(custcode.Text)) + "' ";
                MQuery = MQuery + "and not(a.vochtype='" + SqlText(Microsoft.VisualBasic.Strings.Trim(vochtype.Text)) + "' and a.vochno='" + SqlText(Microsoft.VisualBasic.Strings.Trim(vochno.Text)) + "') ";
                MQuery += "union all ";
                MQuery += "select a.refno as Invno,a.cramount*-1 as invamnt ";
                MQuery = MQuery + "from gltranlink a where isnull(a.iscancel,0)<=0 and a.cracctcode='" + SqlText(Microsoft.VisualBasic.Strings.Trim(custcode.Text)) + "' ";
                MQuery = MQuery + "and not(a.vochtype='" + SqlText(Microsoft.VisualBasic.Strings.Trim(vochtype.Text)) + "' and a.vochno='" + SqlText(Microsoft.VisualBasic.Strings.Trim(vochno.Text)) + "') ";
                MQuery += "union all ";
                MQuery += "select a.refno as Invno,(isnull(a.amount,0)*a.drcrsign) as invamnt ";
                MQuery = MQuery + "from gltran a where isnull(a.iscancel,0)<=0 and a.acctcode='" + SqlText(Microsoft.VisualBasic.Strings.Trim(custcode.Text)) + "' ";
                MQuery = MQuery + "and not(a.vochtype='" + SqlText(Microsoft.VisualBasic.Strings.Trim(vochtype.Text)) + "' and a.vochno='" + SqlText(Microsoft.VisualBasic.Strings.Trim(vochno.Text)) + "') ";                
                MQuery += ") dt ";
                MQuery += "group by dt.invno having sum(isnull(dt.invamnt,0))>0 order by 1 ";
                var MyDataTable = DBFunctions.getdata(DBFunctions.dsnCompType, DBFunctions.dsnCompStr, MQuery);
                mtranno = 0;
                int MaxTran = MyDataTable.Rows.Count - 1;
                for (int MRow = 0; MRow <= MaxTran; MRow++)
                {
                    // Rows with no invoice number are skipped; the serial counts only the rows
                    // added, so it has no gaps.
                    if (!Information.IsDBNull(MyDataTable.Rows[MRow]["Invno"]))
                    {
                        // A NULL amount is taken as 0.
                        double amount =Conversions.ToDouble(Interaction.IIf(Information.IsDBNull(MyDataTable.Rows[MRow]["invamnt"]), 0, MyDataTable.Rows[MRow]["invamnt"]));
                        mtranno += 1;
                        // Values must follow the grid's column order: serial, invoice, amount,
                        // four zero deductions, then the amount three times as starting balances.
                        string[] row0 = { Conversions.ToString(mtranno), Conversions.ToString(Interaction.IIf(Information.IsDBNull(MyDataTable.Rows[MRow]["invno"]), " ", MyDataTable.Rows[MRow]["invno"])), Conversions.ToString(amount), Conversions.ToString(0), Conversions.ToString(0), Conversions.ToString(0), Conversions.ToString(0), Conversions.ToString(amount), Conversions.ToString(amount), Conversions.ToString(amount) };
                        this.DataGridView1.Rows.Add(row0);
                    }
                }
                RefrTotal();
            }
        }

        private void Panel4_Paint(object sender, PaintEventArgs e)
        {
        }

        private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Overwrites every row's collection, replacing any typed values rather than adding to
        /// them. For 1500 received against rows with after-tax values 950 and 800 and discounts 20
        /// and 0, the first row takes 930 and ends at 0. The second takes the remaining 570 and
        /// ends at 230, and any later row takes 0.
        /// </summary>
        private void DistAmount_Click(object sender, EventArgs e)
        {
            if (AddMode >= Mode.Add)
            {
                // The amount received is spent from the top row down, each row taking no more
                // than its balance after withholding tax and discount.
                double balamnt = Conversion.Val(amount.Text);
                foreach (DataGridViewRow row in DataGridView1.Rows)
                {
                    // If a row's after-tax value is below its discount, or the amount received is
                    // negative, the result is negative; in the first case that row gets a negative
                    // collection and the remaining amount grows by the same figure.
                    double collamnt = System.Math.Min(balamnt, Conversion.Val(row.Cells["valueafterwhtax"].Value) - Conversion.Val(row.Cells["discamnt"].Value));
                    balamnt -= collamnt;
                    row.Cells["collamnt"].Value = collamnt;
                    row.Cells["valueaftercoll"].Value = Conversion.Val(row.Cells["valueafterwhtax"].Value) - collamnt;
                    row.Cells["valueafterdisc"].Value = System.Math.Round(Conversion.Val(row.Cells["valueaftercoll"].Value) - Conversion.Val(row.Cells["discamnt"].Value), 2);
                }
                RefrTotal();
            }
        }


    }
}
