/*
 * Tests each Create method of ModelDataBuilder against the blocks of the sample data file that
 * sits beside the test binaries. Every test reads one block with GetData and passes the result to
 * the matching Create method. The test then checks the keyed table or array that comes back, field
 * by field. CreateMaterials is the one method that takes a second argument: the supplier table
 * built by CreateSuppliers. The test for it therefore builds the suppliers first, in the same
 * order the real data needs.
 */
using System;
using System.Collections;
using System.Linq;
using MideVio.Neo.ModelData;
using Xunit;

namespace MideVio.Neo.ModelDataBuilderXML.Tests
{
	/// <summary>
	/// Each Create method on the blocks of the sample file, as the host reads them.
	/// </summary>
	public class BuilderTests
	{
		/// <summary>
		/// xUnit makes a new instance of the class for each test, so every test opens and indexes
		/// the sample file again and shares no builder state with the others.
		/// </summary>
		private readonly ModelDataBuilder builder = Host.Open(Host.SampleFile);

		[Fact]
		public void CreateCustomers_BuildsTheBlockAndAddsTheCompany()
		{
			// The block is passed on exactly as GetData returns it, so this also checks that the
			// stream is at a position the Create method can read from.
			Hashtable customers = builder.CreateCustomers(builder.GetData("Customers"));

			Assert.Equal(3, customers.Count);
			Customer first = (Customer)customers["C1"];
			Assert.True(first.IsTraceableOrders);
			Assert.Equal(OrderFulfillmentRuleType.AllOrders, first.OrderFulfillmentRule);
			Assert.Equal(PriorityType.Critical, first.Priority);
			Customer second = (Customer)customers["C2"];
			Assert.Equal(OrderFulfillmentRuleType.MinimizeTardiness, second.OrderFulfillmentRule);
			Assert.Equal(PriorityType.NonCritical, second.Priority);
			// The third entry is the company customer, added under its own key. Its priority, rule
			// and traceability are fixed here: non-critical, all orders and traceable.
			Customer company = (Customer)customers["MIDEVIO"];
			Assert.Equal(PriorityType.NonCritical, company.Priority);
			Assert.Equal(OrderFulfillmentRuleType.AllOrders, company.OrderFulfillmentRule);
			Assert.True(company.IsTraceableOrders);
		}

		[Fact]
		public void CreateDemands_BuildsEveryDemand()
		{
			Demand[] demands = builder.CreateDemands(builder.GetData("Demands"));

			// The array keeps the order of the file, which is why the positions 0 and 1 below can
			// be used as demand O1 and demand O2.
			Assert.Equal(new[] { "O1", "O2" }, demands.Select(demand => demand.OrderId));
			Assert.Equal("C1", demands[0].CustomerId);
			Assert.Equal("MAT1", demands[0].MaterialId);
			Assert.Equal(new DateTime(2026, 12, 20, 8, 0, 0), demands[0].ShipDate);
			Assert.Equal(40.5, demands[0].Quantity);
			// An integer quantity in the file still reads into the same numeric field as the
			// fractional 40.5 above.
			Assert.Equal(12, demands[1].Quantity);
		}

		[Fact]
		public void CreateLocationLinks_BuildsOneLinkForEachNestedMaterial()
		{
			LocationLink[] links = builder.CreateLocationLinks(builder.GetData("LocationLinks"));

			// Three links come from nested materials: MAT2 appears on two links, once from S1 to
			// F1 and once from F1 to C1. This shows that the same material is repeated once for
			// each link it sits under.
			Assert.Equal(new[] { "MAT1", "MAT2", "MAT2" }, links.Select(link => link.MaterialId));
			Assert.Equal(new[] { 120, 90, 60 }, links.Select(link => link.TransportationTime));
			Assert.Equal(new[] { "S1", "S1", "F1" }, links.Select(link => link.SourceLocationId));
			Assert.Equal(new[] { "F1", "F1", "C1" }, links.Select(link => link.DestinationLocationId));
			// The link type follows the source and destination pair: S1 to F1 gives S2F, and F1 to
			// C1 gives F2C.
			Assert.Equal(new[] { LocationLinkType.S2F, LocationLinkType.S2F, LocationLinkType.F2C }, links.Select(link => link.LinkType));
		}

		[Fact]
		public void CreateSuppliers_ReadsTheDefaultLoadPeriods()
		{
			Hashtable suppliers = builder.CreateSuppliers(builder.GetData("Suppliers"));

			Assert.Equal(2, suppliers.Count);
			Supplier first = (Supplier)suppliers["SUP1"];
			Assert.Equal("CAL1", first.CalendarId);
			Assert.Equal(PeriodType.WeeklyPeriod, first.DefaultLoadPeriod.Type);
			// The weekly period keeps its period numbers as listed, here 1 and 3.
			Assert.Equal(new[] { 1, 3 }, first.DefaultLoadPeriod.Periods);
			Assert.Equal(PeriodType.DailyPeriod, ((Supplier)suppliers["SUP2"]).DefaultLoadPeriod.Type);
		}

		[Fact]
		public void CreateMaterials_BuildsMaterialsWithTheirSuppliers()
		{
			// The supplier table is built first because CreateMaterials needs it to resolve the
			// supply details of each material.
			Hashtable suppliers = builder.CreateSuppliers(builder.GetData("Suppliers"));
			Hashtable materials = builder.CreateMaterials(builder.GetData("Materials"), suppliers);

			Assert.Equal(2, materials.Count);
			Material first = (Material)materials["MAT1"];
			Assert.Equal(120.5, first.CurrentStockQty);
			Assert.True(first.IsTraceableOrders);
			Assert.False(first.IsIntegerQuantity);
			Assert.Equal(10, first.MinLotSize);
			Assert.Equal(PlanningType.PBased, first.PlanningType);
			Assert.Equal(MakeOrBuyType.Buy, first.MakeOrBuy);
			Assert.Equal(SupplierPreferenceType.QuotaBased, first.PurchasingPreference);
			Assert.Equal(new[] { "SUP1", "SUP2" }, first.SupplyDetails.Select(detail => detail.SupplierId));
			Assert.Equal(new[] { 3, 5 }, first.SupplyDetails.Select(detail => detail.ProductionTime));
			Assert.Equal(0.4, first.SupplyDetails[1].Quota);
			Assert.Equal(PriorityType.Critical, first.SupplyDetails[1].Priority);
			// Assert.Same checks reference identity. A supply detail for SUP1 reuses the
			// supplier's own DefaultLoadPeriod object instead of a copy, so changing one would
			// change the other.
			Assert.Same(((Supplier)suppliers["SUP1"]).DefaultLoadPeriod, first.SupplyDetails[0].LoadPeriod);
			// The second supply detail has its own monthly period with period 15 instead of the
			// supplier default.
			Assert.Equal(PeriodType.MonthlyPeriod, first.SupplyDetails[1].LoadPeriod.Type);
			Assert.Equal(new[] { 15 }, first.SupplyDetails[1].LoadPeriod.Periods);
			ExpectedPurchase purchase = Assert.Single(first.ExpectedPurchases);
			Assert.Equal("PO1", purchase.PurchaseOrderId);
			Assert.Equal(50, purchase.ExpectedQuantity);
			Assert.Equal(new DateTime(2026, 12, 18, 8, 0, 0), purchase.ExpectedDate);
			Material second = (Material)materials["MAT2"];
			Assert.Equal(PlanningType.CBased, second.PlanningType);
			Assert.Equal(MakeOrBuyType.Make, second.MakeOrBuy);
			// A material with no expected purchases gets an empty collection, not null.
			Assert.Empty(second.ExpectedPurchases);
		}

		[Fact]
		public void CreateOffTimeCalendars_ReadsTheOffDays()
		{
			Hashtable calendars = builder.CreateOffTimeCalendars(builder.GetData("OffTimeCalendars"));

			Assert.Equal(2, calendars.Count);
			Assert.Equal(new[] { new DateTime(2026, 12, 25), new DateTime(2027, 1, 1) }, ((OffTimeCalendar)calendars["CAL1"]).Dates);
			Assert.Single(((OffTimeCalendar)calendars["CAL2"]).Dates);
		}

		[Fact]
		public void CreateOperations_KeepsTheVersionsOfEachOperation()
		{
			Hashtable operations = builder.CreateOperations(builder.GetData("Operations"));

			Assert.Equal(2, operations.Count);
			// Each operation id maps to a SortedList of versions keyed by an int. Here the keys
			// are 0 and 1000, so the versions come back in key order.
			SortedList versions = (SortedList)operations["OP1"];
			Assert.Equal(new[] { 0, 1000 }, versions.Keys.Cast<int>());
			Operation first = (Operation)versions[0];
			Assert.Equal("MAT2", first.ProductId);
			Assert.Equal("WS1", first.WorkstationId);
			Assert.Equal(30, first.Duration);
			Assert.Equal("SG1", first.SetupGroupId);
			Assert.Equal(2, first.HRCount);
			// The version stored at key 0 ends at 1000, which is the key of the next version.
			Assert.Equal(1000, first.ValidityEndTime);
			Assert.Equal(new[] { "R1" }, first.ResourceIds);
			OperationInputMaterial input = Assert.Single(first.OperationInputMaterials);
			Assert.Equal("MAT1", input.MaterialId);
			Assert.Equal(2.5, input.Quantity);
			Assert.Equal(25, ((Operation)versions[1000]).Duration);
			// OP2 has only a version at key 0, which is enough to read its outsourcing flag and
			// base quantity.
			Operation other = (Operation)((SortedList)operations["OP2"])[0];
			Assert.True(other.IsOutsourceProduction);
			Assert.Equal(10, other.BaseQty);
		}

		[Fact]
		public void CreatePlannedProductionOrders_BuildsTheFixedOrders()
		{
			// The block name in the file is FixProdOrders, while the method is named for planned
			// production orders.
			Hashtable orders = builder.CreatePlannedProductionOrders(builder.GetData("FixProdOrders"));

			Assert.Equal(2, orders.Count);
			PlannedProductionOrder first = (PlannedProductionOrder)orders["FPO1"];
			Assert.Equal("M1", first.MachineId);
			Assert.Equal("OP1", first.OperationId);
			Assert.Equal(300, first.OperationEndTime);
			Assert.Equal(10, first.Quantity);
			Assert.Equal("C1", first.CustomerId);
			Assert.Equal("O1", first.CustomerOrderId);
			Assert.Equal("WO1", first.WorkOrderId);
			Assert.Equal(new[] { "RD1" }, first.ResourceDetailIds);
			// FPO2 starts at 300, the time at which FPO1 ends.
			Assert.Equal(300, ((PlannedProductionOrder)orders["FPO2"]).OperationStartTime);
		}

		[Fact]
		public void CreateResources_ReadsDetailsAndCapacities()
		{
			Hashtable resources = builder.CreateResources(builder.GetData("Resources"));

			Assert.Equal(2, resources.Count);
			Resource first = (Resource)resources["R1"];
			Assert.True(first.IsLimited);
			Assert.Equal(ResourceType.Mould, first.Type);
			ResourceDetail detail = Assert.Single(first.ResourceDetails);
			Assert.Equal("RD1", detail.ResourceDetailId);
			// Capacities are read in the order of their switch times: the count is 1 from time 0
			// and 2 from time 480.
			Assert.Equal(new[] { 0, 480 }, detail.Capacities.Select(capacity => capacity.SwitchTime));
			Assert.Equal(new[] { 1, 2 }, detail.Capacities.Select(capacity => capacity.CapacityCount));
			Assert.Equal(ResourceType.Container, ((Resource)resources["R2"]).Type);
		}

		[Fact]
		public void CreateRoutes_ReadsTheRouteDetails()
		{
			Hashtable routes = builder.CreateRoutes(builder.GetData("Routes"));

			Assert.Equal(2, routes.Count);
			Route first = (Route)routes["RT1"];
			Assert.Equal(RouteType.Main, first.Type);
			Assert.Equal(5000, first.ValidityEndTime);
			// The first route detail has an empty OperationIdBefore. The second one chains OP2 to
			// OP1 and carries a party quantity of 5 and a transition of 30.
			Assert.Equal(new[] { "", "OP2" }, first.RouteDetails.Select(detail => detail.OperationIdBefore));
			Assert.Equal(new[] { "OP2", "OP1" }, first.RouteDetails.Select(detail => detail.OperationIdAfter));
			Assert.Equal(5, first.RouteDetails[1].PartyQty);
			Assert.Equal(30, first.RouteDetails[1].TransitionDuration);
			Route second = (Route)routes["RT2"];
			Assert.Equal(RouteType.Alternative, second.Type);
			// An alternative route points back to the main route RT1 through RefRouteId.
			Assert.Equal("RT1", second.RefRouteId);
		}

		[Fact]
		public void CreateShifts_ReadsShiftsAndBreaks()
		{
			Hashtable shifts = builder.CreateShifts(builder.GetData("Shifts"));

			Assert.Equal(2, shifts.Count);
			// Shift ids are non-ASCII Turkish words, so these keys also check that the file's
			// characters are decoded correctly.
			Shift day = (Shift)shifts["Gündüz"];
			Assert.Equal("08:00", day.StartTime);
			Assert.Equal("16:00", day.EndTime);
			Break pause = Assert.Single(day.Breaks);
			Assert.Equal("12:00", pause.StartTime);
			Assert.Equal("12:30", pause.EndTime);
			// A shift with no breaks leaves Breaks null, unlike materials, whose missing expected
			// purchases come back as an empty collection.
			Assert.Null(((Shift)shifts["Gece"]).Breaks);
		}

		[Fact]
		public void CreateWorkstations_ReadsMachinesMatrixAndShifts()
		{
			Hashtable workstations = builder.CreateWorkstations(builder.GetData("Workstations"));

			Assert.Equal(2, workstations.Count);
			Workstation first = (Workstation)workstations["WS1"];
			Assert.True(first.IsLimitedCapacity);
			Assert.Equal(1, first.TimeScale);
			Assert.Equal(OperationFormulaType.FixedDuration, first.OperationFormula);
			Assert.Equal(new[] { "M1", "M2" }, first.Machines.Select(machine => machine.MachineId));
			Assert.Equal("SG1", first.Machines[0].CurrentSetupGroupId);
			Assert.Equal(new[] { "RD1" }, first.Machines[0].CurrentResourceDetailIds);
			Assert.Equal(1, Assert.Single(first.Machines[1].Capacities).CapacityCount);
			SetupGroupMatrixEntry entry = Assert.Single(first.SetupGroupMatrixEntries);
			Assert.Equal("SG1", entry.SetupGroupIdBefore);
			Assert.Equal("SG2", entry.SetupGroupIdAfter);
			Assert.Equal(45, entry.TransitionDuration);
			// ShiftCalendar is indexed by position and holds WorkstationShift arrays. Entry 0
			// lists two shifts, and the second has an efficiency rate of 0.9.
			WorkstationShift[] shifts = (WorkstationShift[])first.ShiftCalendar[0];
			Assert.Equal(new[] { "Gündüz", "Gece" }, shifts.Select(shift => shift.ShiftId));
			Assert.Equal(0.9, shifts[1].EfficiencyRate);
			Workstation second = (Workstation)workstations["WS2"];
			Assert.False(second.IsIncludedInSchedule);
			// WS2 has one machine with capacity 2 and is flagged as excluded from the schedule.
			Assert.Equal(2, Assert.Single(second.Machines).Capacities[0].CapacityCount);
		}
	}
}
