/*
 * One scheduled job on a machine: a material quantity through an operation, with setup and
 * operation times, work order, resource details used and input materials. Its sections each carry
 * their own quantity, times and customer order.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class Schedule
	{
		public string MachineId { get; set; }
		public string MaterialId { get; set; }
		public string OperationId { get; set; }
		public double Quantity { get; set; }
		public DateTime SetupStartTime { get; set; }
		public DateTime SetupEndTime { get; set; }
		public DateTime OperationStartTime { get; set; }
		public DateTime OperationEndTime { get; set; }
		public string WorkOrderId { get; set; }
		public string[] ResourceDetails { get; set; }
		public ScheduleInputMaterial[] InputMaterials { get; set; }
		public ScheduleSection[] Sections { get; set; }
	}
}
