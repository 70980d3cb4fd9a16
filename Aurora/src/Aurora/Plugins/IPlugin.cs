namespace Aurora.Plugins
{
    /// <summary>
    /// The contract a plug-in implements so that Aurora can load it into its main window.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Called once with the host window.
        /// </summary>
        void Load(object frm);

        /// <summary>
        /// The plug-in's name, shown in the Plugins menu.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The plug-in's image, shown beside its name.
        /// </summary>
        System.Drawing.Image Image { get; }
    }
}
