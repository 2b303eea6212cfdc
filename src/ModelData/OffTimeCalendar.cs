/*
 * A calendar id with the list of its off-time dates.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class OffTimeCalendar
	{
		public string CalendarId { get; set; }
		public DateTime[] Dates { get; set; }
	}
}
