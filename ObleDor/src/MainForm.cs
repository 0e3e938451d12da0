using System;
using System.IO;
using System.Windows.Forms;

namespace ObleDor
{
	/// <summary>
	/// Asks for the map and the viewer settings and creates the sample beside the map.
	/// </summary>
	public partial class MainForm : Form
	{
		public MainForm()
		{
			InitializeComponent();
		}

		private void CreateSampleButton_Click(object sender, EventArgs e)
		{
			// The sample folder is made beside the map, so the map must exist first.
			if (!File.Exists(mapSourceTextBox.Text))
			{
				MessageBox.Show("Map source \"" + mapSourceTextBox.Text + "\" is not an existing file.", Text);
				return;
			}
			SampleInfo Info = new SampleInfo();
			// A full path, as Mono's MONO_IOMAP maps the '\' that SampleCreator joins paths with only in
			// absolute paths.
			Info.MapSource = Path.GetFullPath(mapSourceTextBox.Text);
			Info.Projection = projectionTextBox.Text;
			Info.IdColumn = idColumnTextBox.Text;
			Info.Points = pointsTextBox.Text;
			Info.ToolTipFormat = toolTipFormatTextBox.Text;
			try
			{
				SampleCreator.CreateSample(Info);
				MessageBox.Show("The sample has been created.", Text);
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message, Text);
			}
		}
	}
}
