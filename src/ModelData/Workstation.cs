/*
 * A workstation with its machines, setup changeover matrix and shift calendar. The tests find the
 * shifts of a ShiftList with StartTime 0 under key 0, as a WorkstationShift array.
 */
using System.Collections;

namespace MideVio.Neo.ModelData
{
	public class Workstation
	{
		public string WorkstationId { get; set; }
		public bool IsLimitedCapacity { get; set; }
		public int TimeScale { get; set; }
		public OperationFormulaType OperationFormula { get; set; }
		public bool IsIncludedInSchedule { get; set; }
		public Machine[] Machines { get; set; }
		public SetupGroupMatrixEntry[] SetupGroupMatrixEntries { get; set; }
		public Hashtable ShiftCalendar { get; set; }
	}
}
