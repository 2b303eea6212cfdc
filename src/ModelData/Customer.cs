/*
 * A customer with order tracing, fulfillment rule and priority. CreateCustomers returns customers
 * keyed by CustomerId.
 */
namespace MideVio.Neo.ModelData
{
	public class Customer
	{
		public string CustomerId { get; set; }
		public bool IsTraceableOrders { get; set; }
		public OrderFulfillmentRuleType OrderFulfillmentRule { get; set; }
		public PriorityType Priority { get; set; }
	}
}
