/*
 * A fixed dialog with a status label and a progress bar; setProgress ignores unchanged values and
 * otherwise handles pending window messages so the new value gets painted.
 */
using System.Windows.Forms;

namespace SOLVEDOR
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        public void setLabel(string text)
        {
            label1.Text = text;
        }

        public void setProgress(int value)
        {
            if (progressBar1.Value != value)
            {
                progressBar1.Value = value;
                Application.DoEvents();
            }
        }
    }
}
