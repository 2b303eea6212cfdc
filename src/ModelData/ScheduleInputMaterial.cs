/*
 * A material quantity that a scheduled job consumes.
 */
namespace MideVio.Neo.ModelData
{
	public class ScheduleInputMaterial
	{
		public string MaterialId { get; set; }
		public double Quantity { get; set; }
	}
}
