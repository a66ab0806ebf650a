namespace bravadex
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Starts the rates form, or with a product's name as the argument, that product's recipe
    /// form.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.Run(args.Length == 0 ? (System.Windows.Forms.Form)new Add_Rates_of_Raw_Materials() : new Add_Product_Content(args[0]));
        }
    }
}
