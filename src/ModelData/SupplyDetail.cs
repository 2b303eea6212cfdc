/*
 * How a material is bought from one supplier: order limits, pack size, cost, production time,
 * quota and priority. The tests expect an absent MaxOrderQty or PackQty to read as -1, and an
 * absent LoadPeriod to stay null.
 */
namespace MideVio.Neo.ModelData
{
	public class SupplyDetail
	{
		public string SupplierId { get; set; }
		public double MinOrderQty { get; set; }
		public double MaxOrderQty { get; set; }
		public double PackQty { get; set; }
		public double PurchasingCost { get; set; }
		public int ProductionTime { get; set; }
		public int TimeScale { get; set; }
		public double Quota { get; set; }
		public PriorityType Priority { get; set; }
		public LoadPeriod LoadPeriod { get; set; }
	}
}
