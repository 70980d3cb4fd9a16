using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Aurora.Plugins;

namespace Aurora
{
    /// <summary>
    /// Starts Aurora: the main window with its plug-ins.
    /// </summary>
    static class Program
    {
        #region "Methods"

        /// <summary>
        /// Creates the main window, loads the plug-ins from the Plugins folder beside Aurora.exe
        /// and runs the window.
        /// </summary>
        [STAThread()]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form frmMain = new Form();
            frmMain.Text = "Aurora";
            LoadPlugins(frmMain, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"));
            Application.Run(frmMain);
        }

        /// <summary>
        /// Creates each public, non-abstract IPlugin type in the folder's DLLs, loads it into the
        /// window and lists it in the window's Plugins menu.
        /// </summary>
        internal static void LoadPlugins(Form frm, string folder)
        {
            MenuStrip msMain = new MenuStrip();
            ToolStripMenuItem mnuPlugins = new ToolStripMenuItem("Plugins");
            msMain.Items.Add(mnuPlugins);
            frm.MainMenuStrip = msMain;
            frm.Controls.Add(msMain);
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                foreach (Type t in Assembly.LoadFrom(file).GetExportedTypes())
                {
                    if (!t.IsAbstract && typeof(IPlugin).IsAssignableFrom(t))
                    {
                        IPlugin plugin = (IPlugin)Activator.CreateInstance(t);
                        plugin.Load(frm);
                        mnuPlugins.DropDownItems.Add(plugin.Name, plugin.Image);
                    }
                }
            }
        }

        #endregion
    }
}
