// Stand-in for Enterprise Library's logging Severity enum, which no served package has: only the
// member that this library logs with.
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
	public enum Severity
	{
		Error
	}
}
