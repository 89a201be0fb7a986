using System;
using System.Windows.Forms;

namespace RegEditOne
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the registry editor form as the application's main window until it closes.
            Application.Run(new Custom.FormRE());
        }
    }
}
