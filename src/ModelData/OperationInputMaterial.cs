/*
 * A material an operation consumes, in a given quantity, within a validity window.
 */
namespace MideVio.Neo.ModelData
{
	public class OperationInputMaterial
	{
		public string MaterialId { get; set; }
		public double Quantity { get; set; }
		public int ValidityStartTime { get; set; }
		public int ValidityEndTime { get; set; }
	}
}
