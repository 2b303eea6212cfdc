/*
 * A planned shipment of a material quantity on a date against a customer order.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class DemandShipment
	{
		public string MaterialId { get; set; }
		public double Quantity { get; set; }
		public DateTime ShipmentDate { get; set; }
		public string CustomerId { get; set; }
		public string CustomerOrderId { get; set; }
	}
}
