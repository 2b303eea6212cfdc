/*
 * A supplier with its off-time calendar id and its default load period.
 */
namespace MideVio.Neo.ModelData
{
	public class Supplier
	{
		public string SupplierId { get; set; }
		public string CalendarId { get; set; }
		public LoadPeriod DefaultLoadPeriod { get; set; }
	}
}
