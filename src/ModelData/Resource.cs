/*
 * A resource such as a mould or a container, limited or not, with its details.
 */
namespace MideVio.Neo.ModelData
{
	public class Resource
	{
		public string ResourceId { get; set; }
		public bool IsLimited { get; set; }
		public ResourceType Type { get; set; }
		public ResourceDetail[] ResourceDetails { get; set; }
	}
}
