/*
 * A quantity of a material the plan needs by RequiredDate. It also carries the dates by which to
 * order it and by which the supplier must ship it, and the purchase and customer orders it serves.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class MaterialRequirement
	{
		public string MaterialId { get; set; }
		public double Quantity { get; set; }
		public DateTime RequiredDate { get; set; }
		public DateTime RequiredOrderDate { get; set; }
		public DateTime RequiredSupplierShipmentDate { get; set; }
		public string SupplierId { get; set; }
		public string PurchaseOrderId { get; set; }
		public string CustomerId { get; set; }
		public string CustomerOrderID { get; set; }
	}
}
