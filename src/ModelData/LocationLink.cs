/*
 * A transport link between two locations for one material, with its transportation time and link
 * kind.
 */
namespace MideVio.Neo.ModelData
{
	public class LocationLink
	{
		public string SourceLocationId { get; set; }
		public string DestinationLocationId { get; set; }
		public LocationLinkType LinkType { get; set; }
		public string MaterialId { get; set; }
		public int TransportationTime { get; set; }
	}
}
