/*
 * One detail of a resource, with its own capacities.
 */
namespace MideVio.Neo.ModelData
{
	public class ResourceDetail
	{
		public string ResourceDetailId { get; set; }
		public Capacity[] Capacities { get; set; }
	}
}
