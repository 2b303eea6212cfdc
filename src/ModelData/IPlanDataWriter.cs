/*
 * Callers set ProcessorContextInfo, SourceName and the write-only data arrays, then call
 * WriteData. After that, Status and StatusDescription report the outcome.
 */
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelData
{
	/// <summary>
	/// Writes the planner's output to the host's data source.
	/// </summary>
	public interface IPlanDataWriter
	{
		InstanceContextInfo ProcessorContextInfo { get; set; }
		string SourceName { get; set; }
		string StatusDescription { get; }
		ProcessCompletionType Status { get; }

		MaterialRequirement[] MaterialRequirementData { set; }
		StockForecast[] StockForecastData { set; }
		PlanAlert[] PlanAlertData { set; }
		Schedule[] ScheduleData { set; }
		PlanPerformance[] PlanPerformanceData { set; }
		DemandShipment[] DemandShipmentData { set; }
		DataIntegrityAlert[] DataIntegrityAlertData { set; }

		void WriteData();
	}
}
