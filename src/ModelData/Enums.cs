namespace MideVio.Neo.ModelData
{
	public enum PriorityType
	{
		Critical,
		NonCritical
	}

	public enum OrderFulfillmentRuleType
	{
		AllOrders,
		MinimizeTardiness
	}

	public enum LocationLinkType
	{
		None,
		S2F,
		F2C,
		F2F
	}

	public enum PlanningType
	{
		None,
		PBased,
		CBased
	}

	public enum MakeOrBuyType
	{
		None,
		Make,
		Buy,
		MakeThenBuy,
		BuyThenMake
	}

	public enum SupplierPreferenceType
	{
		None,
		QuotaBased,
		Preferred,
		PreferredConditional
	}

	/// <summary>
	/// Daily, Weekly and Monthly are the same values as DailyPeriod, WeeklyPeriod and
	/// MonthlyPeriod: MaterialBuilder writes the short names and SupplierBuilder the long ones.
	/// </summary>
	public enum PeriodType
	{
		None,
		AbsoluteMinutes,
		DailyPeriod,
		WeeklyPeriod,
		MonthlyPeriod,
		Daily = DailyPeriod,
		Weekly = WeeklyPeriod,
		Monthly = MonthlyPeriod
	}

	public enum ResourceType
	{
		None,
		Mould,
		Container,
		Other
	}

	public enum RouteType
	{
		None,
		Main,
		Alternative,
		Parallel
	}

	public enum OperationFormulaType
	{
		ProportionalToQty,
		FixedDuration
	}

	public enum AlertSourceType
	{
		WorkOrderAlert
	}

	public enum ViolatedConstraintType
	{
		CapacityConstraint
	}

	public enum AlertSeverityType
	{
		Error,
		Warning
	}

	/// <summary>
	/// None is the status before a write.
	/// </summary>
	public enum ProcessCompletionType
	{
		None,
		Success,
		Failure
	}
}
