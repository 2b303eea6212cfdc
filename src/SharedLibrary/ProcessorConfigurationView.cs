using System.IO;
using System.Xml.Serialization;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.SharedLibrary
{
	/// <summary>
	/// Reads ProcessorSettings.xml from the folder of this assembly, once.
	/// </summary>
	public class ProcessorConfigurationView
	{
		private static ProcessorSettings processorSettings = null;

		/// <summary>
		/// SchemaUri is returned as a full folder path, ending in a separator, so that it works
		/// from any working directory.
		/// </summary>
		public static ProcessorSettings GetProcessorSettings()
		{
			if (processorSettings == null)
			{
				string folder = Path.GetDirectoryName(typeof(ProcessorConfigurationView).Assembly.Location);
				ProcessorSettings settings;
				using (FileStream stream = new FileStream(Path.Combine(folder, "ProcessorSettings.xml"), FileMode.Open, FileAccess.Read))
					settings = (ProcessorSettings)new XmlSerializer(typeof(ProcessorSettings)).Deserialize(stream);
				settings.SchemaUri = Path.GetFullPath(Path.Combine(folder, settings.SchemaUri));
				processorSettings = settings;
			}
			return processorSettings;
		}

		/// <summary>
		/// The namespace entry of a block, or null when the settings have none.
		/// </summary>
		public static NamespaceData GetNamespaceData(string blockName)
		{
			foreach (NamespaceData namespaceData in GetProcessorSettings().Namespaces)
			{
				if (namespaceData.Name == blockName)
					return namespaceData;
			}
			return null;
		}
	}
}
