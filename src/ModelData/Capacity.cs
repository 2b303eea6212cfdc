/*
 * A capacity count with a switch time, held by machines and by resource details.
 */
namespace MideVio.Neo.ModelData
{
	public class Capacity
	{
		public int SwitchTime { get; set; }
		public int CapacityCount { get; set; }
	}
}
