/*
 * Fills MainForm's text boxes, found by control name, and presses its create-sample button. A
 * timer closes the message boxes the click opens and counts them. With an empty map source, one
 * message appears and no folder is made. With a real map path, a folder named after the map is
 * written beside it, holding six files and a config.xml that carries the typed values.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObleDor;
using Xunit;

namespace AnyMap.Tests
{
    public class ObleDorTests
    {
        /// <summary>
        /// Presses the form's button and closes the message box it shows; returns how many were shown.
        /// </summary>
        private static int CreateSample(MainForm Form, string MapSource)
        {
            // Find searches child controls too, and [0] takes the first match.
            Form.Controls.Find("mapSourceTextBox", true)[0].Text = MapSource;
            int Messages = 0;
            // A Windows Forms timer ticks on the UI thread. It still ticks while PerformClick is
            // blocked in a message box's modal loop, and that is what lets it close the box.
            Timer Closer = new Timer();
            Closer.Interval = 100;
            Closer.Tick += (Sender, e) =>
            {
                // ToArray copies the list first, because closing a form changes
                // Application.OpenForms.
                foreach (Form Open in Application.OpenForms.Cast<Form>().Where(Open => Open != Form).ToArray())
                {
                    Open.Close();
                    Messages++;
                }
            };
            Closer.Start();
            ((Button)Form.Controls.Find("createSampleButton", true)[0]).PerformClick();
            Closer.Stop();
            return Messages;
        }

        [Fact]
        public void CreatesSampleBesideMap()
        {
            string Maps = Path.Combine(TestMaps.NewFolder(), "maps");
            Directory.CreateDirectory(Maps);
            string Map = Path.Combine(Maps, "world.shp");
            // The map file exists but is empty.
            File.WriteAllText(Map, "");

            using (MainForm Form = new MainForm())
            {
                Form.Show();
                Form.Controls.Find("projectionTextBox", true)[0].Text = "mercator";
                Form.Controls.Find("idColumnTextBox", true)[0].Text = "NAME";
                Form.Controls.Find("pointsTextBox", true)[0].Text = "10,20;30,40";
                Form.Controls.Find("toolTipFormatTextBox", true)[0].Text = "{NAME}";

                Assert.Equal(1, CreateSample(Form, ""));
                Assert.Empty(Directory.GetDirectories(Maps));

                Assert.Equal(1, CreateSample(Form, Map));
            }

            // The sample folder takes the map's name without its extension.
            string Sample = Path.Combine(Maps, "world");
            // Ordinal order puts upper-case names before lower-case ones, so the ValvaLor files
            // come first.
            Assert.Equal(new[] { "ValvaLor.js", "ValvaLor.swf", "config.xml", "index.html", "register.bat", "style.css" },
                Directory.GetFiles(Sample).Select(Path.GetFileName).OrderBy(Name => Name, System.StringComparer.Ordinal));
            string Config = File.ReadAllText(Path.Combine(Sample, "config.xml"));
            // The source path is written relative to the sample folder, one level up.
            Assert.Contains("<source>../world.shp</source>", Config);
            Assert.Contains("<projection>mercator</projection>", Config);
            Assert.Contains("<idColumn>NAME</idColumn>", Config);
            Assert.Contains("<points>10,20;30,40</points>", Config);
            Assert.Contains("<toolTipFormat>{NAME}</toolTipFormat>", Config);
        }
    }
}
