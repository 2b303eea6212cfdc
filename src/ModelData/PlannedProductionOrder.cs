/*
 * A fixed production order: an operation on a machine between a start time and an end time. The
 * tests expect defaulted customer fields, an empty WorkOrderId and null ResourceDetailIds when
 * none are given.
 */
namespace MideVio.Neo.ModelData
{
	public class PlannedProductionOrder
	{
		public string ProdOrderID { get; set; }
		public string MachineId { get; set; }
		public string OperationId { get; set; }
		public int OperationStartTime { get; set; }
		public int OperationEndTime { get; set; }
		public double Quantity { get; set; }
		public string CustomerId { get; set; }
		public string CustomerOrderId { get; set; }
		public string WorkOrderId { get; set; }
		public string[] ResourceDetailIds { get; set; }
	}
}
