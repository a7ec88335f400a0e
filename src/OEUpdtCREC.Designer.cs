using System.Drawing;
using System.Windows.Forms;

namespace MODOEUPDTCREC
{
    partial class OEUpdtCREC
    {
        private TabControl TabControl1 = new TabControl();
        private TabPage TabPage1 = new TabPage("Receipt");
        private Panel Panel4 = new Panel();
        private TextBox brancode = new TextBox(), vochtype = new TextBox(), vochno = new TextBox(), custcode = new TextBox(), amount = new TextBox();
        private TextBox txtMessage = new TextBox();
        private TextBox totinvamnt = new TextBox(), totwhtaxamnt = new TextBox(), totcollamnt = new TextBox(), totdiscamnt = new TextBox(), totvalueafterdisc = new TextBox();
        private DataGridView DataGridView1 = new DataGridView();
        private Button ShowOutsInvc = new Button(), DistAmount = new Button(), cmdPrvw = new Button(), cmdPrnt = new Button();
        private System.Drawing.Printing.PrintDocument PrintDocument1 = new System.Drawing.Printing.PrintDocument();

        private void InitializeComponent()
        {
            Text = "Customer Receipt";
            ClientSize = new Size(900, 560);
            TabControl1.Dock = DockStyle.Fill;
            TabControl1.TabPages.Add(TabPage1);
            Controls.Add(TabControl1);

            Panel4.Dock = DockStyle.Top;
            Panel4.Height = 110;
            Panel4.Paint += Panel4_Paint;
            string[] captions = { "Branch", "Voucher Type", "Voucher No", "Customer", "Amount Received" };
            TextBox[] boxes = { brancode, vochtype, vochno, custcode, amount };
            for (int i = 0; i < boxes.Length; i++)
            {
                Panel4.Controls.Add(new Label { Text = captions[i], Location = new Point(10 + 290 * (i % 3), 13 + 30 * (i / 3)), AutoSize = true });
                boxes[i].Location = new Point(120 + 290 * (i % 3), 10 + 30 * (i / 3));
                boxes[i].Width = 150;
                Panel4.Controls.Add(boxes[i]);
            }
            Button[] buttons = { ShowOutsInvc, DistAmount, cmdPrvw, cmdPrnt };
            string[] texts = { "Show Outstanding Invoices", "Distribute", "Preview", "Print" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Text = texts[i];
                buttons[i].Bounds = new Rectangle(10 + 190 * i, 72, 180, 28);
                Panel4.Controls.Add(buttons[i]);
            }
            ShowOutsInvc.Click += ShowOutsInvc_Click;
            DistAmount.Click += DistAmount_Click;
            cmdPrvw.Click += cmdPrvw_Click;
            cmdPrnt.Click += cmdPrnt_Click;

            Panel totals = new Panel { Dock = DockStyle.Bottom, Height = 70 };
            totals.Controls.Add(new Label { Text = "Totals: invoices, W/H tax, collection, discount, balance", Location = new Point(10, 8), AutoSize = true });
            TextBox[] totalboxes = { totinvamnt, totwhtaxamnt, totcollamnt, totdiscamnt, totvalueafterdisc };
            for (int i = 0; i < totalboxes.Length; i++)
            {
                totalboxes[i].ReadOnly = true;
                totalboxes[i].Bounds = new Rectangle(10 + 130 * i, 30, 120, 20);
                totals.Controls.Add(totalboxes[i]);
            }
            txtMessage.ReadOnly = true;
            txtMessage.Bounds = new Rectangle(670, 30, 210, 20);
            totals.Controls.Add(txtMessage);

            DataGridView1.Dock = DockStyle.Fill;
            DataGridView1.AllowUserToAddRows = false;
            DataGridView1.AllowUserToDeleteRows = true;
            DataGridView1.CellEndEdit += DataGridView1_CellEndEdit;
            DataGridView1.UserDeletedRow += DataGridView1_UserDeletedRow;
            // Mono raises no UserDeletedRow when the Delete key removes a row, only RowsRemoved.
            DataGridView1.RowsRemoved += (sender, e) => RefrTotal();
            DataGridView1.CellContentClick += DataGridView1_CellContentClick;
            TabPage1.Controls.Add(DataGridView1);
            TabPage1.Controls.Add(Panel4);
            TabPage1.Controls.Add(totals);

            PrintDocument1.PrintPage += PrintDocument1_PrintPage;
        }
    }
}
