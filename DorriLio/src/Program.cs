/*
 * Starts the program: turns on visual styles, builds the main form and runs its message loop until
 * that form closes.
 */
using System;
using System.Windows.Forms;
using WelreLor;

namespace DorriLio
{
    static class Program
    {
        [System.Runtime.InteropServices.DllImport("STDFU.dll", EntryPoint = "STDFU_Open", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern uint STDFU_Open([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szDevicePath, out IntPtr hDevice);
        /// <summary>
        /// Ponto de entrada principal para a aplicação.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Must run before any form is created, so it comes before the main form is
            // constructed.
            Application.SetCompatibleTextRenderingDefault(false);

            DorriLio mainForm;
            // Exactly one argument goes to the form's constructor; any other count is ignored.
            if (args.Length == 1)
                mainForm = new DorriLio(args[0]);
            else
                mainForm = new DorriLio();
            Application.Run(mainForm);
        }
    }
}
