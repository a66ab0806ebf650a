/*
 * Adds raw materials with their rates to the Raw_Material table and lists the whole table, sorted
 * by name, in a read-only grid. Load opens the connection only around Showdata. A submit parses
 * the rate, inserts the name and rate, clears the DataSet and reloads the grid on the same open
 * connection, then closes it.
 */
namespace bravadex
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class Add_Rates_of_Raw_Materials : Form
    {
        /// <summary>
        /// Holds the rate parsed from textrate on submit.
        /// </summary>
        private decimal d1;
        private System.Data.OleDb.OleDbConnection con = new System.Data.OleDb.OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\Application\bravadex.mdb;Persist Security Info=True");
        private System.Data.OleDb.OleDbDataAdapter adp = new System.Data.OleDb.OleDbDataAdapter();
        private System.Data.DataSet ds = new System.Data.DataSet();
        private DataRow dr;
        private System.Windows.Forms.Label labelpro;
        private System.Windows.Forms.Panel panelmat;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textmaterial;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textrate;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.DataGridView dgmaterial;
        private decimal t;
        private decimal i = 0;

        private System.ComponentModel.IContainer components = null;
        public Add_Rates_of_Raw_Materials()
        {
            this.InitializeComponent();
        }

        private void Add_Rates_of_Raw_Materials_Load(object sender, EventArgs e)
        {
            try
            {
                this.con.Open();
                this.Showdata();
                this.con.Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to load data");
                if (this.con.State == System.Data.ConnectionState.Open)
                {
                    this.con.Close();
                }
            }
        }
        /// <summary>
        /// Expects the connection open; on failure it shows the exception text and closes the
        /// connection itself, so a caller's later Close finds it already closed and does nothing.
        /// </summary>
        private void Showdata()

        {
            try
            {
                this.adp.SelectCommand = new System.Data.OleDb.OleDbCommand("select * from Raw_Material order by Material_Name");
                this.adp.SelectCommand.Connection = this.con;
                this.adp.SelectCommand.ExecuteNonQuery();
                // The grid binds afresh, or it does not show the rows that this Fill loads.
                this.dgmaterial.DataSource = null;
                // Fill adds to the rows already in ds, so btnSubmit_Click clears ds before calling
                // this again.
                this.adp.Fill(this.ds, "Raw_Material");
                this.dgmaterial.DataSource = this.ds;
                this.dgmaterial.DataMember = "Raw_Material";

            }

            catch ( Exception c1)
            {
                MessageBox.Show(c1.Message);
                if (this.con.State == System.Data.ConnectionState.Open)
                {
                    this.con.Close();
                }
                
            }

        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an empty name is refused here; the rate is checked by the parse below.
                if (this.textmaterial.Text == "")
                {
                    MessageBox.Show("Please Enter Raw Material Name");
                }
                else
                {
                    // Parsing first means a bad rate throws before the connection opens. The
                    // parsed value is written back, so the stored text is decimal's own form; for
                    // example, "012.5" becomes "12.5" where "." is the decimal separator.
                    this.d1 = Convert.ToDecimal(this.textrate.Text);
                    this.textrate.Text = "" + this.d1;
                    this.con.Open();
                    // The statement names no columns, so the two values fill Raw_Material's
                    // columns in table order, and OLE DB binds them by position: name first, then
                    // rate.
                    this.adp.InsertCommand = new System.Data.OleDb.OleDbCommand("insert into Raw_Material values(@material,@rate)");
                    this.adp.InsertCommand.Parameters.AddWithValue("@material", this.textmaterial.Text);
                    this.adp.InsertCommand.Parameters.AddWithValue("@rate", this.textrate.Text);
                    this.adp.InsertCommand.Connection = this.con;
                    this.adp.InsertCommand.ExecuteNonQuery();

                    MessageBox.Show("Record Submitted Successfully");
                    this.textmaterial.Text = "";
                    this.textrate.Text = "";
                    this.ds.Clear();
                    this.Showdata();
                    this.con.Close();
                }

            }
            catch (Exception)
            {
                // Every failure on this path, including an insert error, shows this same message,
                // and the connection is closed if it is still open.
                MessageBox.Show("Either You enter Rate in wrong format or Raw Material Name is already exist ");
                if (this.con.State == System.Data.ConnectionState.Open)
                {
                    this.con.Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.labelpro = new System.Windows.Forms.Label();
            this.panelmat = new System.Windows.Forms.Panel();
            this.textrate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textmaterial = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.dgmaterial = new System.Windows.Forms.DataGridView();
            this.panelmat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgmaterial)).BeginInit();
            this.SuspendLayout();
            this.labelpro.AutoSize = true;
            this.labelpro.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelpro.Location = new System.Drawing.Point(171, 20);
            this.labelpro.Name = "labelpro";
            this.labelpro.Size = new System.Drawing.Size(266, 16);
            this.labelpro.TabIndex = 1;
            this.labelpro.Text = "Enter the material name and Rates:";
            this.panelmat.Controls.Add(this.textrate);
            this.panelmat.Controls.Add(this.label2);
            this.panelmat.Controls.Add(this.textmaterial);
            this.panelmat.Controls.Add(this.label1);
            this.panelmat.Location = new System.Drawing.Point(174, 109);
            this.panelmat.Name = "panelmat";
            this.panelmat.Size = new System.Drawing.Size(263, 141);
            this.panelmat.TabIndex = 2;
            this.textrate.Location = new System.Drawing.Point(135, 92);
            this.textrate.Name = "textrate";
            this.textrate.Size = new System.Drawing.Size(115, 24);
            this.textrate.TabIndex = 4;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point(7, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Rate";
            this.textmaterial.Location = new System.Drawing.Point(135, 32);
            this.textmaterial.Name = "textmaterial";
            this.textmaterial.Size = new System.Drawing.Size(115, 24);
            this.textmaterial.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(7, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Material Name";
            this.btnSubmit.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnSubmit.Location = new System.Drawing.Point(325, 265);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(75, 23);
            this.btnSubmit.TabIndex = 3;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgmaterial.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgmaterial.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.dgmaterial.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgmaterial.Location = new System.Drawing.Point(188, 304);
            this.dgmaterial.MultiSelect = false;
            this.dgmaterial.Name = "dgmaterial";
            this.dgmaterial.ReadOnly = true;
            this.dgmaterial.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgmaterial.Size = new System.Drawing.Size(241, 204);
            this.dgmaterial.StandardTab = true;
            this.dgmaterial.TabIndex = 4;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.PeachPuff;
            this.ClientSize = new System.Drawing.Size(660, 523);
            this.Controls.Add(this.dgmaterial);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.panelmat);
            this.Controls.Add(this.labelpro);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Add_Rates_of_Raw_Materials";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Rates of Raw Materials";
            this.Load += new System.EventHandler(this.Add_Rates_of_Raw_Materials_Load);
            this.panelmat.ResumeLayout(false);
            this.panelmat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgmaterial)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
