using System;
using System.Windows.Forms;

namespace FenriVia
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0) data.server = args[0];
            Application.Run(new Form1());
        }
    }
}
