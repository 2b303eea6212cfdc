namespace MideVio.Neo.SharedLibrary
{
	/// <summary>
	/// The context of the processor instance, handed in by the host.
	/// </summary>
	public class InstanceContextInfo
	{
	}
}
