/*
 * Checks that clsSettings writes itself to its profile file whenever a property changes, and that
 * toggling ChatLogging opens and closes the session's chat log. It also checks that plugin loading
 * changes a form's title and menu. Parallel runs are off for the whole assembly because the
 * Sovereign tests subscribe to static events and must not see another test's traffic.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using App.Interface;
using Aurora;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class AuroraTests
    {
        /// <summary>
        /// Reads back the file that the settings were saved to.
        /// </summary>
        static clsSettings Load(clsSettings settings)
        {
            // Filename is a private instance field, read by reflection to find where the settings
            // were saved; BinaryFormatter then rebuilds the whole object from that file.
            string file = (string)typeof(clsSettings).GetField("Filename", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings);
            using (FileStream fs = File.OpenRead(file))
            {
                return (clsSettings)new BinaryFormatter().Deserialize(fs);
            }
        }

        [Fact]
        public void SettingAPropertySavesTheProfileFile()
        {
            clsSettings settings = new clsSettings("save");
            settings.app = new Session();
            settings.SOV_HomeChannel = "Lobby";
            clsSettings loaded = Load(settings);
            Assert.Equal("Lobby", loaded.SOV_HomeChannel);
            // The session reference does not survive the save and reload.
            Assert.Null(loaded.app);
        }

        [Fact]
        public void ChatLoggingOpensAndClosesTheChatLog()
        {
            clsSettings settings = new clsSettings("log");
            settings.app = new Session();
            settings.ChatLogging = true;
            Assert.NotNull(settings.app.Logger.ChatLog);
            // Logger.Filename is static, so every session's chat log goes to the same path.
            Assert.True(File.Exists(Logger.Filename));
            settings.ChatLogging = false;
            Assert.Null(settings.app.Logger.ChatLog);
        }

        [Fact]
        public void ChatLoggingWithoutASessionThrowsAfterSaving()
        {
            clsSettings settings = new clsSettings("nosession");
            // With no session the setter throws, yet the reload below shows the new value was
            // already saved.
            Assert.Throws<NullReferenceException>(() => settings.ChatLogging = false);
            Assert.False(Load(settings).ChatLogging);
        }

        [Fact]
        public void LoadPluginsLoadsTheExamplePluginIntoTheWindow()
        {
            using (Form frm = new Form())
            {
                frm.Text = "Aurora";
                // Plugins are looked up one directory above the test binaries; the example plugin
                // rewrites the title and adds a Plugins menu as the strip's first item.
                Program.LoadPlugins(frm, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Plugins"));
                Assert.StartsWith("Time: ", frm.Text);
                ToolStripMenuItem mnuPlugins = (ToolStripMenuItem)frm.MainMenuStrip.Items[0];
                Assert.Equal("Plugins", mnuPlugins.Text);
                ToolStripItem item = Assert.Single(mnuPlugins.DropDownItems.Cast<ToolStripItem>());
                Assert.Equal("Example Plugin", item.Text);
                Assert.NotNull(item.Image);
            }
        }
    }
}
