using System;
using System.Threading;
using System.Windows.Forms;

namespace WABRecovery
{
    static class Program
    {
        /// <summary>
        /// The main entry point: shows the splash for a moment, closes it, then runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Splash objSplash = new Splash();
            objSplash.Show();
            Application.DoEvents();
            Thread.Sleep(1500);
            objSplash.Close();
            Application.Run(new MainForm());
        }
    }
}
