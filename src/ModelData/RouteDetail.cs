/*
 * One transition between two operations, with its PartyQty and its transition duration.
 */
namespace MideVio.Neo.ModelData
{
	public class RouteDetail
	{
		public string OperationIdBefore { get; set; }
		public string OperationIdAfter { get; set; }
		public double PartyQty { get; set; }
		public int TransitionDuration { get; set; }
	}
}
