/*
 * A main, alternative or parallel route made of operation transitions, valid within a time window.
 */
namespace MideVio.Neo.ModelData
{
	public class Route
	{
		public string RouteId { get; set; }
		public string RefRouteId { get; set; }
		public RouteType Type { get; set; }
		public int ValidityStartTime { get; set; }
		public int ValidityEndTime { get; set; }
		public RouteDetail[] RouteDetails { get; set; }
	}
}
