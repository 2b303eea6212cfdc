/*
 * Per-machine plan figures: total setup time, number of setup changes and utilization rate.
 */
namespace MideVio.Neo.ModelData
{
	public class PlanPerformance
	{
		public string MachineId { get; set; }
		public int TotalSetupTime { get; set; }
		public double UtilizationRate { get; set; }
		public int SetupChangeCount { get; set; }
	}
}
