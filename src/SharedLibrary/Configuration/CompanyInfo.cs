using System.Xml.Serialization;

namespace MideVio.Neo.SharedLibrary.Configuration
{
	/// <summary>
	/// The company that runs the planner. Priority and OrderFulfillmentRule are the numbers of
	/// PriorityType and OrderFulfillmentRuleType.
	/// </summary>
	public class CompanyInfo
	{
		[XmlAttribute]
		public string CompanyCode { get; set; }

		[XmlAttribute]
		public int Priority { get; set; }

		[XmlAttribute]
		public int OrderFulfillmentRule { get; set; }

		[XmlAttribute]
		public bool IsTraceableOrders { get; set; }
	}
}
