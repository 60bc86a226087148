/*
 * The Help > About dialog: the product name and the version, both read from this assembly (the
 * product falls back to the assembly's name when it carries no product attribute), and an OK
 * button that closes it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace DorriLio
{
    partial class AboutBox1 : Form
    {
        public AboutBox1()
        {
            InitializeComponent();
            this.Text = String.Format("About {0}", AssemblyProduct);
            this.labelProductName.Text = AssemblyProduct;
            this.labelVersion.Text = String.Format("Version {0}", AssemblyVersion);
        }

        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return Assembly.GetExecutingAssembly().GetName().Name;
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }
    }
}
