/*
 * Declares webcad state: a COM ProgID string, two late-bound dynamic handles that start null, and
 * two static settings.
 */
using System.Windows.Forms;
using Microsoft.CSharp.RuntimeBinder;

using AutoCAD;

namespace wcad
{
    public partial class webcad
    {
        private string progID = "AutoCAD.Application";

        private dynamic acApp = null;
        private dynamic AcadDoc = null;

        public webcad()
        {
        }

        /// <summary>
        /// Static fields hold one value shared by every webcad instance.
        /// </summary>
        public static double pOfInertia = 0.0;
        public static string wmfPath = "D:\\facadeTemp";


    }
}
