/*
 * Holds xCAD settings: an AutoCAD program identifier and shared numeric defaults.
 */
using TortaTix;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Windows;

namespace TortaTix
{
    public partial class xCAD
    {
        private string progID = "AutoCAD.Application";

      
        /// <summary>
        /// Static fields are shared by every xCAD instance; only c starts nonzero.
        /// </summary>
        public static double pOfInertia = 0;
        public static double c = 80;
        public static double txtAlumin = 0;
        public static double txtSteel = 0;
    }
}
