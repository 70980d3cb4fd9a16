/*
 * Implements IPlugin with a fixed name, an image loaded from disk on every read, and a Load step
 * that writes the current time into a form's title.
 */
using System;

namespace Aurora.Plugins
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// frm must be a Windows Forms Form, or the cast throws InvalidCastException.
        /// </summary>
        public void Load(object frm)
        {
            ((System.Windows.Forms.Form)frm).Text = "Time: " + DateTime.Now.ToLongTimeString();
        }

        public string Name
        {
            get
            {
                return "Example Plugin";
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                // The relative path resolves against the current directory, and a missing file
                // throws FileNotFoundException.
                return System.Drawing.Image.FromFile("BNET.bmp");
            }
        }
    }
}
