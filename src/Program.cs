/*
 * Opens the report form as the application's main window, handing it the connection string named
 * "escolar" from the application's configuration file.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace MateriasMasImpartidasxProfesor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMateriasMasImpartidasxProfesor(ConfigurationManager.ConnectionStrings["escolar"].ConnectionString));
        }
    }
}
