/*
 * Starts the game by running the main form's message loop on a multithreaded-apartment thread.
 */
using System;
using System.Windows.Forms;

namespace BrakingHeadCE
{  
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
