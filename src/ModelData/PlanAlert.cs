/*
 * A violated constraint found in the plan: which constraint, for which source, at what time, and
 * the material quantity involved.
 */
using System;

namespace MideVio.Neo.ModelData
{
	public class PlanAlert
	{
		public AlertSourceType AlertSource { get; set; }
		public ViolatedConstraintType ViolatedConstraint { get; set; }
		public string SourceId { get; set; }
		public DateTime ViolationTime { get; set; }
		public string MaterialId { get; set; }
		public double Quantity { get; set; }
		public string Description { get; set; }
	}
}
