/*
 * Runs ModelDataBuilder's Create methods on small inline XML blocks. The tests check the values
 * given to absent attributes and how unrecognized codes are mapped. They also check that repeated
 * keys throw, that operation versions are ordered by start time, that number parsing does not
 * depend on the culture, and how a missing or wrong argument is rejected.
 */
using System;
using System.Collections;
using System.Linq;
using MideVio.Neo.ModelData;
using Xunit;

namespace MideVio.Neo.ModelDataBuilderXML.Tests
{
	/// <summary>
	/// The rules the builders rest on, on small blocks handed in as streams.
	/// </summary>
	public class BuilderRuleTests
	{
		/// <summary>
		/// xUnit creates a new instance of the test class for each test, so every test starts with
		/// a fresh builder.
		/// </summary>
		private readonly ModelDataBuilder builder = Host.Builder();

		/// <summary>
		/// Varies only OpID and ValSTime, and every version ends at 9999, so two versions of one
		/// operation differ by their start time alone.
		/// </summary>
		private static string Operation(string id, int start)
		{
			return "<Operation OpID=\"" + id + "\" ProductID=\"P\" BaseQty=\"1\" WorkstationID=\"W\" OpDuration=\"5\" SetupGroupID=\"G\" HRCnt=\"1\" IsOutsource=\"false\" ValSTime=\"" + start + "\" ValETime=\"9999\" />";
		}

		[Fact]
		public void AbsentAttributes_TakeTheirDefaults()
		{
			// Supplier UNKNOWN is not in the empty Hashtable, yet the material is still built.
			Hashtable materials = builder.CreateMaterials(Host.Xml("<Materials><Material MaterialID=\"M\" CurrentStock=\"1\" IsTraceable=\"false\" IsIntQty=\"false\" PlanningType=\"PBased\"><Suppliers PurchasingType=\"P\"><SupInfo SupplierId=\"UNKNOWN\" ProductionTime=\"1\" /></Suppliers><ExpPurchase Date=\"2026-01-01T00:00:00\" Qty=\"1\" PurchaseOrderID=\"PO\" SupplierID=\"S\" /></Material></Materials>"), new Hashtable());
			Material material = (Material)materials["M"];
			// The absent lot size and scrap rate read as 0, while the absent stock and order
			// limits read as -1.
			Assert.Equal(new double[] { 0, -1, -1, -1, 0 }, new[] { material.MinLotSize, material.MaxStockQty, material.OrderQty, material.SafetyStockQty, material.ProductScrapRate });
			Assert.Equal(MakeOrBuyType.None, material.MakeOrBuy);
			SupplyDetail detail = material.SupplyDetails[0];
			Assert.Equal(new double[] { 0, -1, -1, 0, 0 }, new[] { detail.MinOrderQty, detail.MaxOrderQty, detail.PackQty, detail.PurchasingCost, detail.Quota });
			Assert.Equal(0, detail.TimeScale);
			Assert.Equal(PriorityType.NonCritical, detail.Priority);
			Assert.Null(detail.LoadPeriod);
			// The ExpPurchase gives no customer order or customer, so these are the values the
			// builder supplies.
			Assert.Equal("STOCK", material.ExpectedPurchases[0].CustomerOrderId);
			Assert.Equal("MIDEVIO", material.ExpectedPurchases[0].CustomerId);

			// No OperationFormula, no setup group and no efficiency rate are given here, so the
			// asserts below show the defaults for each.
			Hashtable workstations = builder.CreateWorkstations(Host.Xml("<Workstations><WorkStation WsID=\"W\" IsLimited=\"0\" TimeScale=\"1\"><Machine MachineId=\"M\" /><ShiftList StartTime=\"0\"><Shift ShiftId=\"S\" /></ShiftList></WorkStation></Workstations>"));
			Workstation workstation = (Workstation)workstations["W"];
			Assert.Equal(OperationFormulaType.ProportionalToQty, workstation.OperationFormula);
			Assert.True(workstation.IsIncludedInSchedule);
			Assert.Equal("IDLE", workstation.Machines[0].CurrentSetupGroupId);
			Assert.Equal(1, ((WorkstationShift[])workstation.ShiftCalendar[0])[0].EfficiencyRate);

			Hashtable orders = builder.CreatePlannedProductionOrders(Host.Xml("<FixProdOrders><FixProdOrder FixProdOrderID=\"F\" MachineID=\"M\" OpID=\"O\" OpStartTime=\"0\" OpEndTime=\"1\" Quantity=\"1\" /></FixProdOrders>"));
			PlannedProductionOrder order = (PlannedProductionOrder)orders["F"];
			Assert.Equal("MIDEVIO", order.CustomerId);
			Assert.Equal("STOCK", order.CustomerOrderId);
			// WorkOrderId defaults to an empty string, whereas ResourceDetailIds stays null.
			Assert.Equal("", order.WorkOrderId);
			Assert.Null(order.ResourceDetailIds);
		}

		[Fact]
		public void UnknownCodes_MapToNone()
		{
			// The lower-case codes are not recognized, and these two enums have no None member. So
			// 'all' falls to MinimizeTardiness and 'critical' falls to NonCritical.
			Customer customer = (Customer)builder.CreateCustomers(Host.Xml("<Customers><Customer CustomerID=\"C\" IsTraceable=\"1\" OrderFFRule=\"all\" Priority=\"critical\" /></Customers>"))["C"];
			Assert.Equal(OrderFulfillmentRuleType.MinimizeTardiness, customer.OrderFulfillmentRule);
			Assert.Equal(PriorityType.NonCritical, customer.Priority);

			LocationLink[] links = builder.CreateLocationLinks(Host.Xml("<LocationLinks><LocationLink SourceLocID=\"A\" DestLocID=\"B\" Type=\"F2X\"><Material MaterialId=\"M\" TransportTime=\"1\" /></LocationLink></LocationLinks>"));
			Assert.Equal(LocationLinkType.None, links[0].LinkType);

			Material material = (Material)builder.CreateMaterials(Host.Xml("<Materials><Material MaterialID=\"M\" CurrentStock=\"1\" IsTraceable=\"false\" IsIntQty=\"false\" PlanningType=\"X\" MakeOrBuy=\"X\"><Suppliers PurchasingType=\"X\"><SupInfo SupplierId=\"S\" ProductionTime=\"1\"><LoadPeriod Type=\"X\" /></SupInfo></Suppliers></Material></Materials>"), new Hashtable())["M"];
			Assert.Equal(PlanningType.None, material.PlanningType);
			Assert.Equal(MakeOrBuyType.None, material.MakeOrBuy);
			Assert.Equal(SupplierPreferenceType.None, material.PurchasingPreference);
			Assert.Equal(PeriodType.None, material.SupplyDetails[0].LoadPeriod.Type);

			Supplier supplier = (Supplier)builder.CreateSuppliers(Host.Xml("<Suppliers><Supplier SupplierId=\"S\" OffTimeCalendarId=\"C\"><LoadPeriod Type=\"X\" /></Supplier></Suppliers>"))["S"];
			// An unknown Type on a supplier's own LoadPeriod reads as AbsoluteMinutes, while the
			// same code on a SupInfo's LoadPeriod reads as None.
			Assert.Equal(PeriodType.AbsoluteMinutes, supplier.DefaultLoadPeriod.Type);

			// The lower-case 'mould' does not match Mould, so the type reads as None.
			Resource resource = (Resource)builder.CreateResources(Host.Xml("<Resources><Resource ResID=\"R\" IsLimited=\"false\" Type=\"mould\"><ResourceDetails /></Resource></Resources>"))["R"];
			Assert.Equal(ResourceType.None, resource.Type);

			Route route = (Route)builder.CreateRoutes(Host.Xml("<Routes><Route RouteID=\"R\" Type=\"X\" ValSTime=\"0\" ValETime=\"1\" /></Routes>"))["R"];
			Assert.Equal(RouteType.None, route.Type);
		}

		[Fact]
		public void CreateCustomers_CompanyInTheBlock_IsKeptAsGiven()
		{
			// Even for the id that the builder uses as its default customer, the block's own
			// values are kept: one entry, Critical and not traceable.
			Hashtable customers = builder.CreateCustomers(Host.Xml("<Customers><Customer CustomerID=\"MIDEVIO\" IsTraceable=\"false\" OrderFFRule=\"AMAP\" Priority=\"Critical\" /></Customers>"));

			Customer company = (Customer)Assert.Single(customers.Values);
			Assert.Equal(PriorityType.Critical, company.Priority);
			Assert.False(company.IsTraceableOrders);
		}

		[Fact]
		public void CreateOperations_KeepsVersionsPerOperationInStartOrder()
		{
			// A is given with start 500 and then start 100, and B is a separate key, so the
			// Hashtable holds two entries and A's SortedList holds two versions.
			Hashtable operations = builder.CreateOperations(Host.Xml("<Operations>" + Operation("A", 500) + Operation("B", 0) + Operation("A", 100) + "</Operations>"));

			Assert.Equal(2, operations.Count);
			SortedList versions = (SortedList)operations["A"];
			Assert.Equal(new[] { 100, 500 }, versions.Keys.Cast<int>());
			// GetByIndex works by position, so index 0 is the version with the lowest start time,
			// which is 100.
			Assert.Equal(100, ((Operation)versions.GetByIndex(0)).ValidityStartTime);
		}

		[Fact]
		public void CreateOperations_ReadsAFractionalDurationInTurkish()
		{
			Hashtable operations = null;
			// In tr-TR the period is the group separator, so a culture-sensitive parse would read
			// "1.5" as 15. The assert below therefore shows that the parse does not depend on the
			// culture.
			Host.InCulture("tr-TR", () => operations = builder.CreateOperations(Host.Xml("<Operations>" + Operation("A", 0).Replace("OpDuration=\"5\"", "OpDuration=\"1.5\"") + "</Operations>")));

			// A SortedList indexer looks up by key, not by position, so [0] finds the version
			// whose start time is 0.
			Assert.Equal(1.5, ((Operation)((SortedList)operations["A"])[0]).Duration);
		}

		[Fact]
		public void CreateMaterials_ReadsProductionTimeFromEachSupInfo()
		{
			Hashtable suppliers = builder.CreateSuppliers(Host.Xml("<Suppliers><Supplier SupplierId=\"B\" OffTimeCalendarId=\"C\" /></Suppliers>"));
			Assert.Null(((Supplier)suppliers["B"]).DefaultLoadPeriod);

			// The XML comments between elements are skipped, and each SupInfo's own ProductionTime
			// is read in document order, giving 4 and then 7.
			Material material = (Material)builder.CreateMaterials(Host.Xml("<Materials><Material MaterialID=\"M\" CurrentStock=\"1\" IsTraceable=\"false\" IsIntQty=\"false\" PlanningType=\"PBased\"><!-- suppliers --><Suppliers PurchasingType=\"P\"><SupInfo SupplierId=\"A\" ProductionTime=\"4\" /><!-- second --><SupInfo SupplierId=\"B\" ProductionTime=\"7\" /></Suppliers></Material></Materials>"), suppliers)["M"];
			Assert.Equal(new[] { 4, 7 }, material.SupplyDetails.Select(detail => detail.ProductionTime));
			// Supplier B has no DefaultLoadPeriod and its SupInfo has no LoadPeriod, so the
			// detail's LoadPeriod stays null.
			Assert.Null(material.SupplyDetails[1].LoadPeriod);
		}

		[Fact]
		public void RepeatedIds_Throw()
		{
			// A second customer with the same id, a second version of an operation with the same
			// start time, and a second ShiftList with the same StartTime each throw instead of
			// replacing the first.
			Assert.Throws<ArgumentException>(() => builder.CreateCustomers(Host.Xml("<Customers><Customer CustomerID=\"C\" IsTraceable=\"1\" OrderFFRule=\"All\" Priority=\"Critical\" /><Customer CustomerID=\"C\" IsTraceable=\"1\" OrderFFRule=\"All\" Priority=\"Critical\" /></Customers>")));
			Assert.Throws<ArgumentException>(() => builder.CreateOperations(Host.Xml("<Operations>" + Operation("A", 0) + Operation("A", 0) + "</Operations>")));
			Assert.Throws<ArgumentException>(() => builder.CreateWorkstations(Host.Xml("<Workstations><WorkStation WsID=\"W\" IsLimited=\"0\" TimeScale=\"1\"><ShiftList StartTime=\"0\" /><ShiftList StartTime=\"0\" /></WorkStation></Workstations>")));
		}

		[Fact]
		public void Create_WithoutAStream_Throws()
		{
			// Null is rejected with ArgumentNullException, while a string passed where a stream is
			// expected is rejected with ArgumentException.
			Assert.Throws<ArgumentNullException>(() => builder.CreateDemands(null));
			Assert.Throws<ArgumentException>(() => builder.CreateDemands("<Demands />"));
		}
	}
}
