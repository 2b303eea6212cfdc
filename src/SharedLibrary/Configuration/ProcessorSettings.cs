using System.Xml.Serialization;

namespace MideVio.Neo.SharedLibrary.Configuration
{
	/// <summary>
	/// The contents of ProcessorSettings.xml.
	/// </summary>
	public class ProcessorSettings
	{
		public CompanyInfo CompanyInfo { get; set; }

		[XmlAttribute]
		public string SchemaUri { get; set; }

		[XmlAttribute]
		public string IdleSetupGroupId { get; set; }

		[XmlAttribute]
		public string OrderIdForMakeToStock { get; set; }

		/// <summary>
		/// One entry a data block, keyed by the block name.
		/// </summary>
		[XmlArrayItem("Namespace")]
		public NamespaceData[] Namespaces { get; set; }
	}
}
