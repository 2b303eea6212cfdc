/*
 * A purchase of a material expected on a date. The tests expect the builder to fill in both
 * customer fields when the block gives none.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class ExpectedPurchase
	{
		public DateTime ExpectedDate { get; set; }
		public double ExpectedQuantity { get; set; }
		public string CustomerOrderId { get; set; }
		public string PurchaseOrderId { get; set; }
		public string SupplierId { get; set; }
		public string CustomerId { get; set; }
	}
}
