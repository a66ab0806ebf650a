/*
 * Records which raw materials make up a product and keeps the product's per-kilogram price in step
 * with them. The product name given to the constructor sits in Labelproduct, and every query
 * filters Product_Content or Product_Price by that text. On load, the grid lists the product's
 * existing rows and the combo box lists Raw_Material names under a "Select" placeholder. A submit
 * looks up the chosen material's rate, prices the quantity in kilograms, inserts the row and
 * reloads the grid. It then sums quantity and price over all the product's rows and writes their
 * ratio to Product_Price, with every step on the one connection the click handler opens.
 */
namespace bravadex
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class Add_Product_Content : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Labelproduct;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox combomaterial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textgm;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textkg;
        private System.Windows.Forms.Button Btnsubmit;
        private System.Windows.Forms.DataGridView gridcontent;
        private DataRow dr;
        /// <summary>
        /// Working values for a submit: k1 and k hold the gram and kilogram conversions, r the
        /// material rate, q the quantity in kg and p its price. tp and tq hold the product's summed
        /// price and quantity, and cal and calculate hold their ratio before and after rounding.
        /// </summary>
        private decimal k;
        private decimal k1;
        private decimal r;
        private decimal p;
        private decimal q;
        private decimal tp;
        private decimal tq;
        private decimal cal;
        private decimal calculate;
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
            this.label1 = new System.Windows.Forms.Label();
            this.Labelproduct = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.combomaterial = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textgm = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textkg = new System.Windows.Forms.TextBox();
            this.Btnsubmit = new System.Windows.Forms.Button();
            this.gridcontent = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridcontent)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(26, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(287, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter the Raw Material of the Product :";
            this.Labelproduct.AutoSize = true;
            this.Labelproduct.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.Labelproduct.Location = new System.Drawing.Point(383, 30);
            this.Labelproduct.Name = "Labelproduct";
            this.Labelproduct.Size = new System.Drawing.Size(35, 16);
            this.Labelproduct.TabIndex = 1;
            this.Labelproduct.Text = "Abc";
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point(165, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Raw Material Name";
            this.combomaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combomaterial.FormattingEnabled = true;
            this.combomaterial.Location = new System.Drawing.Point(338, 76);
            this.combomaterial.Name = "combomaterial";
            this.combomaterial.Size = new System.Drawing.Size(121, 24);
            this.combomaterial.TabIndex = 3;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label3.Location = new System.Drawing.Point(197, 127);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "Quantity in gm";
            this.textgm.Location = new System.Drawing.Point(338, 124);
            this.textgm.Name = "textgm";
            this.textgm.Size = new System.Drawing.Size(121, 23);
            this.textgm.TabIndex = 5;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label4.Location = new System.Drawing.Point(203, 179);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(109, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "Quantity in kg";
            this.textkg.Location = new System.Drawing.Point(338, 176);
            this.textkg.Name = "textkg";
            this.textkg.Size = new System.Drawing.Size(121, 23);
            this.textkg.TabIndex = 7;
            this.textkg.Enter += new System.EventHandler(this.textkg_Enter);
            this.textkg.TextChanged += new System.EventHandler(this.textkg_TextChanged);
            this.Btnsubmit.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Btnsubmit.Location = new System.Drawing.Point(361, 220);
            this.Btnsubmit.Name = "Btnsubmit";
            this.Btnsubmit.Size = new System.Drawing.Size(75, 23);
            this.Btnsubmit.TabIndex = 8;
            this.Btnsubmit.Text = "Submit";
            this.Btnsubmit.UseVisualStyleBackColor = true;
            this.Btnsubmit.Click += new System.EventHandler(this.Btnsubmit_Click);
            this.gridcontent.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.gridcontent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridcontent.Location = new System.Drawing.Point(136, 277);
            this.gridcontent.Name = "gridcontent";
            this.gridcontent.ReadOnly = true;
            this.gridcontent.Size = new System.Drawing.Size(389, 199);
            this.gridcontent.TabIndex = 9;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.PeachPuff;
            this.ClientSize = new System.Drawing.Size(625, 488);
            this.Controls.Add(this.gridcontent);
            this.Controls.Add(this.Btnsubmit);
            this.Controls.Add(this.textkg);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textgm);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.combomaterial);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Labelproduct);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Add_Product_Content";
            this.Text = "Add Product Content";
            this.Load += new System.EventHandler(this.Add_Product_Content_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridcontent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// OLE DB binds parameters by position, not by name, so each command below adds its values
        /// in the order its placeholders appear in the SQL.
        /// </summary>
        private System.Data.OleDb.OleDbConnection con = new System.Data.OleDb.OleDbConnection("Provider = Microsoft.Jet.OLEDB.4.0;Data Source= |DataDirectory|\\Application\\bravadex.mdb;Persist Security Info=True");
        private DataTable dt = new DataTable();
        private System.Data.OleDb.OleDbDataAdapter adp = new System.Data.OleDb.OleDbDataAdapter();
        private DataSet ds = new DataSet();
        private DataSet dsdrop = new DataSet();
        /// <summary>
        /// The product name is read back from Labelproduct as the filter for every query on this
        /// form.
        /// </summary>
        public Add_Product_Content(string strparam)
        {
            this.InitializeComponent();
            this.Labelproduct.Text = strparam;
        }

        /// <summary>
        /// showdata and dropdata both need the connection open; a failure in either shows one
        /// generic message and leaves the connection closed.
        /// </summary>
        private void Add_Product_Content_Load(object sender, EventArgs e)
        {
            try
            {
                this.con.Open();
                this.showdata();
                this.dropdata();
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
        private void dropdata()
        {
            this.adp.SelectCommand = new System.Data.OleDb.OleDbCommand("Select * from Raw_Material");
            this.adp.SelectCommand.Connection = this.con;
            this.adp.SelectCommand.ExecuteNonQuery();
            this.adp.Fill(this.dsdrop, "Raw_Material");
            // A placeholder row with "Select" in column 0 goes first in the combo's table, and
            // Btnsubmit_Click refuses to go on while it is chosen; its other columns stay empty.
            this.dr = this.dsdrop.Tables[0].NewRow();
            this.dr[0] = "Select";
            this.dsdrop.Tables[0].Rows.InsertAt(this.dr, 0);
            this.combomaterial.DataSource = this.dsdrop.Tables["Raw_Material"];
            this.combomaterial.DisplayMember = "Material_Name";
        }
        private void showdata()
        {
            this.dt = this.getdata();
            this.gridcontent.DataSource = this.dt;
        }
        private DataTable getdata()
        {
            // A new command is built on each call, so parameters from earlier calls never pile up
            // on it.
            this.adp.SelectCommand = new System.Data.OleDb.OleDbCommand("Select Material_Name,Quantity,Rate,Price  from Product_Content where Product_Name=@product");
            this.adp.SelectCommand.Parameters.AddWithValue("@product", this.Labelproduct.Text);
            this.adp.SelectCommand.Connection = this.con;
            this.adp.SelectCommand.ExecuteNonQuery();
            // Fill adds to the rows already in ds, which is why Btnsubmit_Click clears ds before
            // calling showdata again.
            this.adp.Fill(this.ds, "Product_Content");
            this.gridcontent.DataSource = this.ds;
            this.gridcontent.DataMember = "Product_Content";
            return this.ds.Tables["Product_Content"];
        }
        private void Btnsubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // "Select" is the placeholder from dropdata; an empty text covers a list with
                // nothing chosen.
                if (this.combomaterial.Text == "Select" || this.combomaterial.Text == "")
                {
                    MessageBox.Show("Please Select Valid Material Name");
                }
                else
                {
                    this.con.Open();
                    // Moving focus to textkg raises its Enter handler, which converts the grams
                    // typed into kilograms. q is then read from that box, so an empty or wrong
                    // quantity stops the submit here, before the insert.
                    this.textkg.Focus();
                    this.q = Convert.ToDecimal(this.textkg.Text);
                    // Order matters: materialrate sets r, which price needs for p, and both go
                    // into insertdata. The totals are read only after the insert so they include
                    // the new row, and Calculate needs both totals before updatedata writes the
                    // result.
                    this.materialrate();
                    this.price();
                    this.insertdata();
                    this.ds.Clear();
                    this.showdata();
                    this.totalquantity();
                    this.totalprice();
                    this.Calculate();
                    this.updatedata();
                    this.con.Close();
                }
            }
            catch (Exception exception)
            {
                // Any failure, such as a bad quantity or a missing rate, shows the exception's
                // text; steps that ran before it, such as the insert, are not undone.
                MessageBox.Show(exception.Message);
                if (this.con.State == System.Data.ConnectionState.Open)
                {
                    this.con.Close();
                }
            }
        }
        private void updatedata()
        {
            // Writes the rounded price per kg into the product's existing Product_Price row; when
            // no row has that product name, no row is changed.
            this.adp.UpdateCommand = new System.Data.OleDb.OleDbCommand("Update Product_Price set Price=@value where Product_Name=@product");
            this.adp.UpdateCommand.Connection = this.con;
            this.adp.UpdateCommand.Parameters.AddWithValue("@value", this.calculate);
            this.adp.UpdateCommand.Parameters.AddWithValue("@product", this.Labelproduct.Text);
            this.adp.UpdateCommand.ExecuteNonQuery();
        }
        private void Calculate()
        {
            // Total price over total quantity gives a weighted price per kg: rows of 0.25 kg at 10
            // and 0.75 kg at 30 give tp 40 and tq 1.00, so 40. tp 100 over tq 3 gives 33.333…,
            // rounded to 33.33; Math.Round rounds a midpoint to even, so 2.345 becomes 2.34.
            this.cal = (this.tp / this.tq);
            this.calculate = Math.Round(this.cal, 2);
        }
        private void totalprice()
        {
            // sum returns one row even when nothing matches, holding a null; here the row just
            // inserted makes the sum non-null.
            this.adp.SelectCommand = new System.Data.OleDb.OleDbCommand("Select sum(Price) from Product_Content where Product_Name=@product");
            this.adp.SelectCommand.Parameters.AddWithValue("@product", this.Labelproduct.Text);
            this.adp.SelectCommand.Connection = this.con;
            DataSet d1 = new DataSet();
            this.adp.Fill(d1);
            if (d1.Tables[0].Rows.Count > 0)
            {
                this.tp = Convert.ToDecimal(d1.Tables[0].Rows[0][0].ToString());
            }
            else
            {
                MessageBox.Show("Failed to load data");
            }
        }
        private void price()
        {
            // The entry's price is rate times kilograms; for example, rate 40 and 0.25 kg give
            // 10.00.
            this.p = (this.r * this.q);
        }
        private void materialrate()
        {
            this.adp.SelectCommand = new System.Data.OleDb.OleDbCommand("Select * from Raw_Material where Material_Name=@material");
            this.adp.SelectCommand.Parameters.AddWithValue("@material", this.combomaterial.Text);
            this.adp.SelectCommand.Connection = this.con;
            this.adp.SelectCommand.ExecuteNonQuery();
            DataSet d1 = new DataSet();
            this.adp.Fill(d1);
            if (d1.Tables[0].Rows.Count > 0)
            {
                // The rate is read from column 1 of the first matching Raw_Material row.
                this.r = Convert.ToDecimal(d1.Tables[0].Rows[0][1].ToString());
            }
            else
            {
                MessageBox.Show("Failed to load data");
            }
        }
        private void totalquantity()
        {
            this.adp.SelectCommand = new System.Data.OleDb.OleDbCommand("Select sum(Quantity) from Product_Content where Product_Name=@product");
            this.adp.SelectCommand.Parameters.AddWithValue("@product", this.Labelproduct.Text);
            this.adp.SelectCommand.Connection = this.con;
            DataSet d1 = new DataSet();
            this.adp.Fill(d1);
            if (d1.Tables[0].Rows.Count > 0)
            {
                // tq is in kilograms, since every Quantity value is inserted from textkg.
                this.tq = Convert.ToDecimal(d1.Tables[0].Rows[0][0].ToString());
            }
            else
            {
                MessageBox.Show("Failed to load data");
            }
        }
        private void insertdata()
        {
            this.adp.InsertCommand = new System.Data.OleDb.OleDbCommand("insert into Product_Content(Product_Name,Material_Name,Quantity,Rate,Price) values(@product,@material,@quantity,@rate,@Price)");
            this.adp.InsertCommand.Connection = this.con;
            this.adp.InsertCommand.Parameters.AddWithValue("@product", this.Labelproduct.Text);
            this.adp.InsertCommand.Parameters.AddWithValue("@material", this.combomaterial.Text);
            // Quantity goes in as the kg box text, the same text parsed into q before this runs.
            this.adp.InsertCommand.Parameters.AddWithValue("@quantity", this.textkg.Text);
            this.adp.InsertCommand.Parameters.AddWithValue("@rate", this.r);
            this.adp.InsertCommand.Parameters.AddWithValue("@Price", this.p);
            this.adp.InsertCommand.ExecuteNonQuery();
            MessageBox.Show("Record inserted successfully");
            // Fill reruns the adapter's current SelectCommand, which at this point is the lookup
            // built in materialrate.
            this.adp.Fill(this.dsdrop);
            // The chosen material's row is removed from the combo's bound table by its selected
            // index, so the list no longer offers it.
            this.dsdrop.Tables[0].Rows.RemoveAt(this.combomaterial.SelectedIndex);
            // Clearing textkg raises its TextChanged handler with an empty string, which fails to
            // parse and is passed over without a message.
            this.textgm.Text = "";
            this.textkg.Text = "";
        }
        private void textkg_Enter(object sender, EventArgs e)
        {
            try
            {
                // Writing textkg below raises textkg_TextChanged, which also sets q and rewrites
                // textgm from the new kg value; for example, 250 gm becomes 0.25 kg.
                this.k1 = Convert.ToDecimal(this.textgm.Text);
                this.k = (this.k1 / 1000m);
                this.textkg.Text = "" + this.k;
            }
            catch (Exception)
            {
                // An empty grams box fails to parse and is passed over silently; only non-empty
                // bad text brings the message.
                if (this.textgm.Text == "")
                {
                    this.textgm.Text = "";
                }
                else
                {
                    MessageBox.Show("Please Submit Data in correct format");
                }
            }
        }

        /// <summary>
        /// Runs on every change to the box, including those made by textkg_Enter and insertdata.
        /// </summary>
        private void textkg_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Any edit to the kilograms box writes grams back, for example 0.25 kg becomes
                // 250.000.
                this.q = Convert.ToDecimal(this.textkg.Text);
                this.k = (this.q * 1000m);
                this.textgm.Text = "" + this.k;
            }
            catch (Exception)
            {
                if (this.textkg.Text == "")
                {
                    this.textkg.Text = "";
                }
                else
                {
                    MessageBox.Show("Please Submit in correct format");
                }
            }
        }


    }
}
