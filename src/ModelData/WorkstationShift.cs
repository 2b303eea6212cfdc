/*
 * A shift used by a workstation, with its efficiency rate. The tests expect 1 when the rate is
 * absent.
 */
namespace MideVio.Neo.ModelData
{
	public class WorkstationShift
	{
		public string ShiftId { get; set; }
		public double EfficiencyRate { get; set; }
	}
}
