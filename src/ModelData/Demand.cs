/*
 * One customer order line: a quantity of a material due to ship on a date.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class Demand
	{
		public string OrderId { get; set; }
		public string CustomerId { get; set; }
		public string MaterialId { get; set; }
		public DateTime ShipDate { get; set; }
		public double Quantity { get; set; }
	}
}
