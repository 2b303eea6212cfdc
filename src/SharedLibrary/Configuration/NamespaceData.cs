using System.Xml.Serialization;

namespace MideVio.Neo.SharedLibrary.Configuration
{
	/// <summary>
	/// A data block's settings. Schema is both the schema's file name under SchemaUri and the
	/// namespace of the block's root element.
	/// </summary>
	public class NamespaceData
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public string Schema { get; set; }
	}
}
