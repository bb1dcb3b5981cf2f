/*
 * Turns on visual styles and GDI+ default text rendering, then runs the message loop for a Main
 * form built from the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace Nortadex.IQM.App {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main(args));
        }
    }
}
