/*
 * A dialog that sets MainWindow's static flags dr and ckjs and then closes with DialogResult true.
 * The second button also parses txtL and txtc into xCAD.L and xCAD.c first. Choosing an item in
 * cmbDR fills txtc with a preset value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TortaTix
{
    /// <summary>
    /// Interaction logic for CADsm.xaml
    /// </summary>
    public partial class CADsm : Window
    {
        public CADsm()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting index 0 raises cmbDR_SelectionChanged, so txtc starts at "80".
            cmbDR.SelectedIndex = 0;

        }

        private void cmbDR_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbDR.SelectedIndex)
            {
                case 0:
                    txtc.Text = "80";
                    break;
                case 1:
                    txtc.Text = "1600";
                    break;
                default:
                    break;
            }
        }
        private void btncad1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.dr = false;
            MainWindow.ckjs = true;
            this.DialogResult = true;
        }

        private void btncad2_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.dr = true;
            MainWindow.ckjs = true;
            try
            {
                // If either conversion throws, DialogResult is never set and the dialog stays
                // open, yet dr and ckjs are already set and xCAD.L may already hold the new value.
                xCAD.L = Convert.ToDouble(txtL.Text);
                xCAD.c = Convert.ToDouble(txtc.Text);

                DialogResult = true;

            }
            catch
            {
                MessageBox.Show("请检查输入值是否为非数字！");
            }
        }
    }
}
