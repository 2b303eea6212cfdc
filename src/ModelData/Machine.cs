/*
 * A machine of a workstation, with its capacities. The tests expect the setup group IDLE when none
 * is given.
 */
namespace MideVio.Neo.ModelData
{
	public class Machine
	{
		public string MachineId { get; set; }
		public string CurrentSetupGroupId { get; set; }
		public Capacity[] Capacities { get; set; }
		public string[] CurrentResourceDetailIds { get; set; }
	}
}
