/*
 * An alert about the input data, giving its source, source id, severity, message code and message.
 */
namespace MideVio.Neo.ModelData
{
	public class DataIntegrityAlert
	{
		public string MessageCode { get; set; }
		public string Message { get; set; }
		public AlertSourceType SourceType { get; set; }
		public string SourceId { get; set; }
		public AlertSeverityType Severity { get; set; }
	}
}
