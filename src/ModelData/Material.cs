/*
 * A material's stock, its lot and order limits, its planning and sourcing choices, one supply
 * detail per supplier, and its expected purchases. The tests expect an absent MinLotSize or
 * ProductScrapRate to read as 0, and an absent MaxStockQty, OrderQty or SafetyStockQty to read as
 * -1.
 */
namespace MideVio.Neo.ModelData
{
	public class Material
	{
		public string MaterialId { get; set; }
		public double CurrentStockQty { get; set; }
		public bool IsTraceableOrders { get; set; }
		public bool IsIntegerQuantity { get; set; }
		public double MinLotSize { get; set; }
		public double MaxStockQty { get; set; }
		public double OrderQty { get; set; }
		public double SafetyStockQty { get; set; }
		public double ProductScrapRate { get; set; }
		public PlanningType PlanningType { get; set; }
		public MakeOrBuyType MakeOrBuy { get; set; }
		public SupplierPreferenceType PurchasingPreference { get; set; }
		public SupplyDetail[] SupplyDetails { get; set; }
		public ExpectedPurchase[] ExpectedPurchases { get; set; }
	}
}
