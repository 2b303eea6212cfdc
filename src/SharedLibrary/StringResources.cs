/*
 * Builds the error texts of the data layer, each a fixed sentence with the given name or error
 * spliced in. DataSourceNameNotSet takes no argument, so it is a property; the rest are methods.
 */
namespace MideVio.Neo.SharedLibrary
{
	/// <summary>
	/// The messages of the XML data layer.
	/// </summary>
	public class StringResources
	{
		public static string NeoModelDataBuilderXML_ModelDataBuilder_DataSourceNameNotSet
		{
			get { return "The data source name is not set."; }
		}

		public static string NeoModelDataBuilderXML_ModelDataBuilder_ContextInfoNotInitialized(string className)
		{
			// The class name is inserted as given. For example, ModelDataBuilder gives "The
			// processor context info of ModelDataBuilder is not initialized."
			return "The processor context info of " + className + " is not initialized.";
		}

		public static string NeoModelDataBuilderXML_ModelDataBuilder_InvalidConfigData(string settingName)
		{
			return "The configuration value " + settingName + " is not valid.";
		}

		public static string NeoModelDataBuilderXML_ModelDataBuilder_InvalidHeaderSignature(string fileName)
		{
			return "The header signature of the data file " + fileName + " is not valid.";
		}

		public static string NeoModelDataBuilderXML_ModelDataBuilder_InvalidFooterSignature(string fileName)
		{
			return "The footer signature of the data file " + fileName + " is not valid.";
		}

		public static string NeoModelDataBuilderXML_ModelDataBuilder_InitiateDataSourceError(string error)
		{
			// The error text is appended after the colon unchanged, so an empty error leaves the
			// sentence ending in a colon and a space.
			return "The data source could not be initiated: " + error;
		}
	}
}
