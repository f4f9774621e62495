/*
 * Holds section results such as area, perimeter and inertia values in shared static fields, and
 * offers two helpers. One reads the exported .wmf picture, deletes it and returns its bytes as
 * base64 text. The other raises to the foreground each Internet Explorer window whose location
 * name contains a fixed marker text. Because the picture is deleted once read, each export can be
 * read only once.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using HtmlAgilityPack;
using System.IO;
using System.Windows.Controls;
using System.Windows;
using SHDocVw;
using System.Windows.Automation;
using File = System.IO.File;

namespace wcad
{
   public partial class webcad
    {

        public static double valIx;
        public static double valIy;

        public static double valWx1;
        public static double valWx2;
        public static double valWy1;
        public static double valWy2;

        public static double valSx;
        public static double valSy;

        public static double area;
        public static double perimeter;

        public static double[] pMoments;
        public static double[] momInertia;
        public static double[] radiiGyration;

        private double tmpIy;


        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hwnd);


        /// <summary>
        /// Reads the exported picture, deletes it and answers it as base64; throws when it is missing.
        /// </summary>
        public static string ImgToBase64()
        {
            byte[] arr = File.ReadAllBytes(wmfPath + ".wmf");
            // The bytes are already in memory, so the delete is safe here; a second call before a
            // new export finds no file and throws.
            File.Delete(wmfPath + ".wmf");
            return Convert.ToBase64String(arr);
        }

        public void IEtop()
        {
            SHDocVw.ShellWindows shellWindows = new SHDocVw.ShellWindows();

            // With several matching windows, each one gets its own SetForegroundWindow call in
            // enumeration order.
            foreach (InternetExplorer ie in shellWindows)
            {

                if (ie.LocationName.Contains("幕墙易云计算"))
                {
                    // HWND comes back as an integer handle and is cast to fit the user32
                    // signature.
                    IntPtr ptr = (IntPtr)ie.HWND;
                    SetForegroundWindow(ptr);


                }


            }


        }




    }

}
