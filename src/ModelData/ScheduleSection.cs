/*
 * A section of a scheduled job, with its own quantity, setup and operation times, customer order
 * and work order route.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class ScheduleSection
	{
		public double Quantity { get; set; }
		public DateTime SetupStartTime { get; set; }
		public DateTime SetupEndTime { get; set; }
		public DateTime OperationStartTime { get; set; }
		public DateTime OperationEndTime { get; set; }
		public string CustomerId { get; set; }
		public string CustomerOrderId { get; set; }
		public string WorkOrderRoute { get; set; }
	}
}
