/*
 * The changeover time for moving from one setup group to another.
 */
namespace MideVio.Neo.ModelData
{
	public class SetupGroupMatrixEntry
	{
		public string SetupGroupIdBefore { get; set; }
		public string SetupGroupIdAfter { get; set; }
		public int TransitionDuration { get; set; }
	}
}
