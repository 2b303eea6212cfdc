/*
 * One version of an operation: a product made on a workstation, with base quantity, duration,
 * setup group, staff count, resources and inputs. It is valid from ValidityStartTime to
 * ValidityEndTime. CreateOperations keeps the versions of one OperationId in a SortedList keyed by
 * start time.
 */
namespace MideVio.Neo.ModelData
{
	public class Operation
	{
		public string OperationId { get; set; }
		public string ProductId { get; set; }
		public double BaseQty { get; set; }
		public string WorkstationId { get; set; }
		public double Duration { get; set; }
		public string SetupGroupId { get; set; }
		public int HRCount { get; set; }
		public bool IsOutsourceProduction { get; set; }
		public int ValidityStartTime { get; set; }
		public int ValidityEndTime { get; set; }
		public string[] ResourceIds { get; set; }
		public OperationInputMaterial[] OperationInputMaterials { get; set; }
	}
}
