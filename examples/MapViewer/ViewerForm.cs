using System;
using System.IO;
using System.Windows.Forms;
using AnyMap.Controls;
using AnyMap.Intermediate;

namespace MapViewer
{
    /// <summary>
    /// A MapView with a choice of its state. The import runs on a worker thread and its events are
    /// marshalled to the UI thread here.
    /// </summary>
    internal sealed class ViewerForm : Form
    {
        private MapView MapView = new MapView();
        private ComboBox StateBox = new ComboBox();
        private Workbench Workbench = new Workbench();
        private EventDispatcher Dispatcher = new EventDispatcher();
        private string FilePath;

        public ViewerForm(string FilePath)
        {
            this.FilePath = FilePath;
            ClientSize = new System.Drawing.Size(800, 450);

            MapView.Dock = DockStyle.Fill;
            StateBox.Dock = DockStyle.Top;
            StateBox.DropDownStyle = ComboBoxStyle.DropDownList;
            StateBox.DataSource = Enum.GetValues(typeof(MapViewState));
            StateBox.SelectedIndexChanged += (Sender, e) => MapView.State = (MapViewState)StateBox.SelectedItem;
            Controls.Add(MapView);
            Controls.Add(StateBox);

            Dispatcher.ProjectProgressStart += (Sender, e) => BeginInvoke((Action)(() => Text = e.ProgressName));
            Dispatcher.ProjectLoaded += (Sender, e) => BeginInvoke((Action)ShowProject);
            Dispatcher.ProjectLoadingError += (Sender, Message) => BeginInvoke((Action)(() => MessageBox.Show(Message, FilePath)));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            new ProjectImporter().ImportFromSHP(FilePath, Path.GetFileNameWithoutExtension(FilePath), Workbench, Dispatcher);
        }

        private void ShowProject()
        {
            Text = FilePath;
            MapView.Project = Workbench.Project;
            MapView.DrawMap();
        }
    }
}
