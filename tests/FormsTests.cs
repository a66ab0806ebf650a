/*
 * Tests that drive the forms through Windows Forms the way a user would, with each test getting
 * its own database under a random temporary folder. Sql fills that database directly, creating it
 * first where needed. Type and Submit set boxes and click buttons, and run each step inside Watch.
 * Watch closes every message box that step raises and records the box's text in messages, so the
 * tests can assert both on the saved data and on the exact sequence of messages the user would
 * have seen.
 */
namespace bravadex
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Mono.Data.Sqlite;
    using Xunit;

    /// <summary>
    /// Drives the forms as a user does, under Xvfb, each test on a fresh database.
    /// </summary>
    public class FormsTests : IDisposable
    {
        /// <summary>
        /// The random name keeps each test's database apart. The folder is not created here;
        /// OleDbConnection.Open creates it together with the database file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly List<string> messages = new List<string>();

        public FormsTests()
        {
            // OleDbConnection replaces |DataDirectory| with this AppDomain value, so every form
            // opened during the test reads and writes the database under this folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", this.folder);
        }

        public void Dispose()
        {
            // Deletes recursively, removing the database file and the Application folder it sits
            // in.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void StartOpensTheRatesFormOrTheRecipeFormOfTheProductNamed()
        {
            List<string> opened = new List<string>();
            // Ticks only while Application.Run pumps messages, so each run of Main is ended by the
            // form closing itself from here.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms[0];
                // FirstOrDefault yields null when the form has no Labelproduct control, and null
                // concatenates as empty, which is why the rates form is expected as "Add Rates of
                // Raw Materials:".
                opened.Add(form.Text + ":" + form.Controls.Find("Labelproduct", true).Select(label => label.Text).FirstOrDefault());
                form.Close();
            };
            timer.Start();
            MethodInfo main = typeof(Add_Rates_of_Raw_Materials).Assembly.EntryPoint;
            // Blocks until the timer closes the form and Application.Run returns, so the two runs
            // happen one after the other.
            main.Invoke(null, new object[] { new string[0] });
            main.Invoke(null, new object[] { new[] { "Cake" } });
            timer.Dispose();
            Assert.Equal(new[] { "Add Rates of Raw Materials:", "Add Product Content:Cake" }, opened);
        }

        [Fact]
        public void RatesFormListsEveryMaterialSortedByName()
        {
            this.Sql("insert into Raw_Material values('Flour', 40); insert into Raw_Material values('Butter', 300.5)");
            using (Add_Rates_of_Raw_Materials form = new Add_Rates_of_Raw_Materials())
            {
                this.Watch(form.Show);
                // Butter is inserted second but listed first, so the grid order comes from the
                // name and not from insertion order.
                Assert.Equal(new[] { "Butter:300.5", "Flour:40" }, this.Rows(form, "dgmaterial", "Material_Name", "Rate"));
                Assert.Empty(this.messages);
            }
        }

        [Fact]
        public void RatesFormSubmitAddsMaterialsAndRefusesWhatItCannotSave()
        {
            using (Add_Rates_of_Raw_Materials form = new Add_Rates_of_Raw_Materials())
            {
                this.Watch(form.Show);
                this.Submit(form, "btnSubmit", "textmaterial", "", "textrate", "5");
                this.Submit(form, "btnSubmit", "textmaterial", "Flour", "textrate", "40");
                this.Submit(form, "btnSubmit", "textmaterial", "Butter", "textrate", "300.5");
                Assert.Equal(new[] { "Butter:300.5", "Flour:40" }, this.Rows(form, "dgmaterial", "Material_Name", "Rate"));
                // A second Flour is refused, and the check at the end shows its rate stays 40 and
                // not 41.
                this.Submit(form, "btnSubmit", "textmaterial", "Flour", "textrate", "41");
                this.Submit(form, "btnSubmit", "textmaterial", "Salt", "textrate", "ten");
            }
            string refused = "Either You enter Rate in wrong format or Raw Material Name is already exist ";
            Assert.Equal(new[] { "Please Enter Raw Material Name", "Record Submitted Successfully", "Record Submitted Successfully", refused, refused }, this.messages);
            // Flour reads back as 40.0 here but as 40 in the grid, because SQLite's text
            // concatenation writes the stored real with its decimal point.
            Assert.Equal("Butter:300.5 Flour:40.0", this.Sql("select group_concat(Material_Name || ':' || Rate, ' ') from (select * from Raw_Material order by Material_Name)"));
        }

        [Fact]
        public void ProductFormShowsTheProductsRecipeAndTheMaterialsUnderSelect()
        {
            this.Sql("insert into Raw_Material values('Flour', 40); insert into Raw_Material values('Sugar', 120);"
                + "insert into Product_Content values('Cake', 'Flour', 0.25, 40, 10); insert into Product_Content values('Bread', 'Sugar', 0.5, 120, 60)");
            using (Add_Product_Content form = new Add_Product_Content("Cake"))
            {
                this.Watch(form.Show);
                // The Bread line is left out, so the grid holds only the recipe lines of the
                // product named in the constructor.
                Assert.Equal(new[] { "Flour:0.25:40:10" }, this.Rows(form, "gridcontent", "Material_Name", "Quantity", "Rate", "Price"));
                ComboBox combo = this.Find<ComboBox>(form, "combomaterial");
                Assert.Equal(new[] { "Select", "Flour", "Sugar" }, combo.Items.Cast<object>().Select(combo.GetItemText));
                Assert.Equal("Select", combo.Text);
                Assert.Empty(this.messages);
            }
        }

        [Fact]
        public void ProductFormTurnsGramsIntoKilogramsAndBack()
        {
            using (Add_Product_Content form = new Add_Product_Content("Cake"))
            {
                this.Watch(form.Show);
                TextBox grams = this.Find<TextBox>(form, "textgm");
                TextBox kilograms = this.Find<TextBox>(form, "textkg");
                this.Type(grams, "250");
                // The kilograms box only changes once focus leaves the grams box: 250 g becomes
                // 0.25 kg.
                this.Watch(() => kilograms.Focus());
                Assert.Equal(0.25m, decimal.Parse(kilograms.Text));
                this.Type(kilograms, "0.5");
                // No focus move is made here, yet grams already reads 500 after 0.5 kg is typed.
                Assert.Equal(500m, decimal.Parse(grams.Text));
                this.Type(grams, "a lot");
                this.Watch(() => kilograms.Focus());
                this.Type(kilograms, "some");
            }
            // The first message comes from the grams text "a lot" and the second from the
            // kilograms text "some", in that order.
            Assert.Equal(new[] { "Please Submit Data in correct format", "Please Submit in correct format" }, this.messages);
        }

        [Fact]
        public void ProductFormSubmitPricesEachLineAndTheRecipePerKilogram()
        {
            this.Sql("insert into Raw_Material values('Flour', 40); insert into Raw_Material values('Sugar', 120); insert into Product_Price values('Cake', 0)");
            using (Add_Product_Content form = new Add_Product_Content("Cake"))
            {
                this.Watch(form.Show);
                ComboBox combo = this.Find<ComboBox>(form, "combomaterial");
                this.Submit(form, "Btnsubmit", "textgm", "100");
                combo.SelectedIndex = combo.FindStringExact("Flour");
                this.Submit(form, "Btnsubmit", "textgm", "250");
                // Flour has already been added, so it has left the list and the combo is back on
                // Select, which triggers the same refusal as the first submit.
                this.Submit(form, "Btnsubmit", "textgm", "100");
                combo.SelectedIndex = combo.FindStringExact("Sugar");
                // An empty grams box gets through to number parsing, and the user sees the
                // FormatException's own message.
                this.Submit(form, "Btnsubmit", "textgm", "");
                this.Submit(form, "Btnsubmit", "textgm", "500");
                Assert.Equal(new[] { "Flour:0.25:40:10", "Sugar:0.5:120:60" }, this.Rows(form, "gridcontent", "Material_Name", "Quantity", "Rate", "Price"));
                Assert.Equal(new[] { "Select" }, combo.Items.Cast<object>().Select(combo.GetItemText));
            }
            Assert.Equal(new[] { "Please Select Valid Material Name", "Record inserted successfully", "Please Select Valid Material Name", "Input string was not in a correct format.", "Record inserted successfully" }, this.messages);
            // The lines cost 0.25 kg × 40 = 10 and 0.5 kg × 120 = 60. That is 70 for 0.75 kg, or
            // 93.33 per kilogram after rounding.
            Assert.Equal(93.33, this.Sql("select Price from Product_Price where Product_Name = 'Cake'"));
        }

        /// <summary>
        /// Types into the named boxes, moves focus to the button as a click does and clicks it.
        /// </summary>
        private void Submit(Form form, string button, params string[] boxesAndTexts)
        {
            // Arguments come in name and text pairs; an odd count throws IndexOutOfRangeException
            // on the missing text.
            for (int i = 0; i < boxesAndTexts.Length; i += 2)
            {
                this.Type(this.Find<TextBox>(form, boxesAndTexts[i]), boxesAndTexts[i + 1]);
            }
            Button submit = this.Find<Button>(form, button);
            this.Watch(() =>
            {
                // Focusing the button first lets the text box's leave handling run, so values such
                // as kilograms are converted before the click handler reads them.
                submit.Focus();
                submit.PerformClick();
            });
        }

        private void Type(TextBox box, string text)
        {
            this.Watch(() =>
            {
                // Focusing first makes the previously focused box run its leave handling before
                // the new text arrives.
                box.Focus();
                box.Text = text;
            });
        }

        /// <summary>
        /// Runs what the user does while a timer on this thread closes each message box that it
        /// opens, keeping the box's text.
        /// </summary>
        private void Watch(Action action)
        {
            // The timer runs on this thread, so it ticks only while a message loop is pumping,
            // such as the modal loop inside a message box that the action raises. Disposing it
            // ends the watch once the action returns.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Message boxes are recognised by the Mono class name. ToList copies the list
                    // because closing a box changes Application.OpenForms while it is being
                    // iterated.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // The box's text is read from its private msgbox_text field by reflection,
                        // since the box itself does not expose it.
                        this.messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
        }

        private T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; the [0] throws when no control has that name.
            return (T)form.Controls.Find(name, true)[0];
        }

        private IEnumerable<string> Rows(Form form, string grid, params string[] columns)
        {
            // The empty new-row line at the bottom of the grid is skipped. Each cell is joined by
            // its Value, so a stored 40 appears as "40".
            return this.Find<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => string.Join(":", columns.Select(column => row.Cells[column].Value)));
        }

        /// <summary>
        /// Runs SQL on the forms' database, which the rates form first creates where it is missing.
        /// </summary>
        private object Sql(string sql)
        {
            string database = Path.Combine(this.folder, "Application", "bravadex.mdb");
            if (!File.Exists(database))
            {
                // Showing the form opens its connection, and OleDbConnection.Open builds the
                // missing file from bravadex.sql.
                using (Add_Rates_of_Raw_Materials form = new Add_Rates_of_Raw_Materials())
                {
                    form.Show();
                }
            }
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                // Only the first column of the first row is returned, which is what lets the tests
                // read single values back. For inserts the returned value goes unused.
                return new SqliteCommand(sql, connection).ExecuteScalar();
            }
        }
    }
}
