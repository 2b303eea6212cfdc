/*
 * A kind of period together with a list of period numbers.
 */
namespace MideVio.Neo.ModelData
{
	public class LoadPeriod
	{
		public PeriodType Type { get; set; }
		public int[] Periods { get; set; }
	}
}
