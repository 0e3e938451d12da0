/*
 * Builds a sample folder beside a map source file. It copies a fixed set of template files from
 * the SampleFiles folder next to the executable, then fills the placeholders in the config
 * template with the SampleInfo values and writes the result into that folder. SeparateLastPart
 * splits paths at their last separator, both folder from file and name from extension.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace ObleDor
{
	/// <summary>
	/// Creates sample using SampleInfo.
	/// </summary>
	internal static class SampleCreator
	{
		private static string[] FILES_TO_COPY = {"ValvaLor.swf", "ValvaLor.js", "index.html", "style.css", "register.bat"};
		private const string CONFIG_FILE = "config.xml";
		
		
		/// <summary>
		/// Creates sample.
		/// </summary>
		public static void CreateSample(SampleInfo Info)
		{
			// The executable's name in the application's base folder: the same path when ObleDor runs,
			// and the folder its SampleFiles are copied to when a test host loads it.
			string sExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Application.ExecutablePath));
			string sSampleFolderBeginning,
			       sSampleFolderEnding,
			       sSampleFolder,
			       sMapSourceFolderBeginning,
			       sMapSourceFolderEnding,
			       sMapSourceFileNameBeginning,
			       sMapSourceFileNameEnding,
			       sTemplateFile,
			       sFileToConvert;
			int i;
			string sConfig;
			
			SeparateLastPart(sExecutablePath, new char[] {'\\', '/'}, out sSampleFolderBeginning, out sSampleFolderEnding);
			
			sFileToConvert = Info.MapSource;
			
			// For "C:\maps\world.shp" this gives "C:\maps" and "world.shp", and the next split
			// gives "world" and "shp"; a name with several dots splits only at the last one.
			SeparateLastPart(sFileToConvert, new char[] {'\\', '/'}, out sMapSourceFolderBeginning, out sMapSourceFolderEnding);
			SeparateLastPart(sMapSourceFolderEnding, new char[] {'.'}, out sMapSourceFileNameBeginning, out sMapSourceFileNameEnding);
			// A name without an extension is the name itself.
			if (sMapSourceFileNameBeginning == "")
				sMapSourceFileNameBeginning = sMapSourceFolderEnding;
			
			// Continuing the example, the sample goes to "C:\maps\world\".
			sSampleFolder = sMapSourceFolderBeginning + "\\" + sMapSourceFileNameBeginning + "\\";
			sSampleFolderBeginning += "\\SampleFiles\\";
			
			Directory.CreateDirectory(sSampleFolder);
			
			// A missing template throws after earlier files were already copied; existing copies
			// in the sample folder are overwritten.
			for (i = 0; i < FILES_TO_COPY.Length; i++)
			{
				sTemplateFile = sSampleFolderBeginning + FILES_TO_COPY[i];
				
				if (File.Exists(sTemplateFile))
				{
					File.Copy(sSampleFolderBeginning + FILES_TO_COPY[i], sSampleFolder + FILES_TO_COPY[i], true);
				}
				else
				{
					throw new Exception("Cannot find required file \"" + sTemplateFile + "\"");
				}
			}
			
			sTemplateFile = sSampleFolderBeginning + CONFIG_FILE;
			
			if (File.Exists(sTemplateFile))
			{
				sConfig = File.ReadAllText(sTemplateFile);
			}
			else
			{
				throw new Exception("Cannot find required file \"" + sTemplateFile + "\"");
			}
			
			// The config sits in the sample folder, one level below the source file, hence the
			// relative "../" path.
			sConfig = sConfig.Replace("#$SOURCE$#", "../" + sMapSourceFolderEnding);
			sConfig = sConfig.Replace("#$PROJECTION$#", Info.Projection);
			sConfig = sConfig.Replace("#$ID_COLUMN$#", Info.IdColumn);
			sConfig = sConfig.Replace("#$POINTS$#", Info.Points);
			sConfig = sConfig.Replace("#$TOOLTIP_FORMAT$#", Info.ToolTipFormat);
			
			sTemplateFile = sSampleFolderBeginning + CONFIG_FILE;
			
			if (File.Exists(sTemplateFile))
			{
				File.WriteAllText(sSampleFolder + CONFIG_FILE, sConfig);
			}
			else
			{
				throw new Exception("Cannot find required file \"" + sTemplateFile + "\"");
			}
		}
		
		/// <summary>
		/// Separates last part from rest of string.
		/// </summary>
		private static void SeparateLastPart(string Text, char[] Separator, out string Beginning, out string Ending)
		{
			string[] sParts = Text.Split(Separator);
			
			// With no separator, the whole text is the last part and the beginning is empty.
			if (sParts.Length == 1)
			{
				Ending = Text;
				Beginning = "";
				return;
			}
			
			Ending = sParts[sParts.Length - 1];
			// Drops the ending and the separator before it, so "a.b.c" split on '.' gives "a.b"
			// and "c".
			Beginning = Text.Substring(0, Text.Length - Ending.Length - 1);
		}
	}
}
