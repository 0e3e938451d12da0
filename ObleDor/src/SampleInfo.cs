namespace ObleDor
{
	/// <summary>
	/// What SampleCreator fills into the sample's config.xml.
	/// </summary>
	internal sealed class SampleInfo
	{
		/// <summary>
		/// Path of the map file; the sample folder is made beside it.
		/// </summary>
		public string MapSource;
		public string Projection;
		public string IdColumn;
		public string Points;
		public string ToolTipFormat;
	}
}
