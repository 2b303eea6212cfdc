/*
 * A break inside a shift, with its start and end times held as strings.
 */
namespace MideVio.Neo.ModelData
{
	public class Break
	{
		public string StartTime { get; set; }
		public string EndTime { get; set; }
	}
}
