/*
 * A named shift with start and end times and its breaks, all held as strings.
 */
namespace MideVio.Neo.ModelData
{
	public class Shift
	{
		public string ShiftId { get; set; }
		public string StartTime { get; set; }
		public string EndTime { get; set; }
		public Break[] Breaks { get; set; }
	}
}
