using System;
using System.Configuration;
using System.Windows.Forms;

namespace MODOEUPDTCREC
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(Start());
        }

        /// <summary>
        /// Reads the database settings and opens the receipt window in add mode.
        /// </summary>
        public static OEUpdtCREC Start()
        {
            DBFunctions.dsnCompType = ConfigurationManager.AppSettings["dsnCompType"];
            DBFunctions.dsnCompStr = ConfigurationManager.AppSettings["dsnCompStr"];
            return new OEUpdtCREC { AddMode = OEUpdtCREC.Mode.Add };
        }
    }
}
