/*
 * Feeds each result converter objects built in memory and checks the XML text it returns together
 * with its IsValidXml flag. Most tests run the conversion inside Host.InCulture with tr-TR. This
 * checks that numbers come out with a period separator and dates in ISO form whatever the current
 * culture is. The expected strings show the rules the converters keep: an unset optional value is
 * left out, the company customer is written as an empty CustomerId, and quantities are rounded to
 * two decimals, either trimmed or fixed.
 */
using System;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using Xunit;

namespace MideVio.Neo.ModelDataBuilderXML.Tests
{
	/// <summary>
	/// Each converter on data made here, in tr-TR, whose decimal separator is a comma.
	/// </summary>
	public class ConverterTests
	{
		/// <summary>
		/// A fresh InstanceContextInfo is enough for the converters in these tests. All converters
		/// in one test instance share it.
		/// </summary>
		private readonly InstanceContextInfo contextInfo = new InstanceContextInfo();
		private static readonly DateTime Start = new DateTime(2026, 12, 14, 8, 0, 0);

		[Fact]
		public void ScheduleConverter_WritesSchedulesWithTheirDetails()
		{
			Schedule[] schedules = {
				new Schedule { MachineId = "M1", OperationId = "OP1", Quantity = 1234.567, SetupStartTime = Start, SetupEndTime = Start.AddHours(1), OperationStartTime = Start.AddHours(1), OperationEndTime = Start.AddHours(3),
					ResourceDetails = new[] { "RD1" }, InputMaterials = new[] { new ScheduleInputMaterial { MaterialId = "MAT1", Quantity = 2.5 } },
					Sections = new[] {
						new ScheduleSection { Quantity = 1, OperationStartTime = Start, OperationEndTime = Start, CustomerId = "MIDEVIO", WorkOrderRoute = "R1" },
						new ScheduleSection { Quantity = 2, SetupStartTime = Start, SetupEndTime = Start, OperationStartTime = Start, OperationEndTime = Start, CustomerId = "C1", CustomerOrderId = "O1", WorkOrderRoute = "R2" } } },
				new Schedule { MachineId = "M2", MaterialId = "MAT2", OperationId = "OP2", WorkOrderId = "WO2", SetupStartTime = Start, SetupEndTime = Start, OperationStartTime = Start, OperationEndTime = Start } };
			ScheduleConverter converter = new ScheduleConverter(contextInfo);

			string xml = null;
			// The converter is created outside the culture block and only the conversion runs
			// under tr-TR. Culture is therefore read when the conversion runs, not when the
			// converter is built.
			Host.InCulture("tr-TR", () => xml = converter.ConvertToXml(schedules));

			Assert.True(converter.IsValidXml);
			// 1234.567 is written as 1234.57: rounded to two decimals with a period, not the tr-TR
			// comma. The element is left open because detail children follow.
			Assert.Contains("<Schedule MachineId=\"M1\" OpId=\"OP1\" Quantity=\"1234.57\" SetupStartTime=\"2026-12-14T08:00:00\" SetupEndTime=\"2026-12-14T09:00:00\" OpStartTime=\"2026-12-14T09:00:00\" OpEndTime=\"2026-12-14T11:00:00\">", xml);
			Assert.Contains("<ResDetail ResDetailId=\"RD1\" />", xml);
			// 2.5 stays 2.5, so material quantities drop trailing zeros.
			Assert.Contains("<OpMaterial MaterialID=\"MAT1\" Qty=\"2.5\" />", xml);
			// The first section never sets its setup times, so both setup attributes are missing.
			// Its CustomerId of MIDEVIO is written as an empty string.
			Assert.Contains("<Section Qty=\"1\" OpStartTime=\"2026-12-14T08:00:00\" OpEndTime=\"2026-12-14T08:00:00\" CustomerId=\"\" WORouteId=\"R1\" />", xml);
			Assert.Contains("<Section Qty=\"2\" SetupStartTime=\"2026-12-14T08:00:00\" SetupEndTime=\"2026-12-14T08:00:00\" OpStartTime=\"2026-12-14T08:00:00\" OpEndTime=\"2026-12-14T08:00:00\" CustomerId=\"C1\" CustomerOrderId=\"O1\" WORouteId=\"R2\" />", xml);
			// The second schedule sets MaterialId, so that attribute appears before OpId, while
			// the first schedule has none.
			Assert.Contains("MaterialId=\"MAT2\" OpId=\"OP2\"", xml);
			// With no details and no sections, the second schedule closes as an empty element
			// right after WorkOrderID.
			Assert.Contains("WorkOrderID=\"WO2\" />", xml);

			// The Thai culture counts years in the Buddhist era.
			Host.InCulture("th-TH", () => xml = converter.ConvertToXml(schedules));
			// Under th-TH the year is still written as 2026, so dates are formatted with the
			// Gregorian calendar, not the culture's own calendar.
			Assert.Contains("SetupStartTime=\"2026-12-14T08:00:00\"", xml);
			Assert.Contains("<Section Qty=\"1\" OpStartTime=\"2026-12-14T08:00:00\"", xml);
		}

		[Fact]
		public void MaterialRequirementConverter_LeavesUnsetValuesOut()
		{
			MaterialRequirement[] requirements = {
				new MaterialRequirement { MaterialId = "MAT1", Quantity = 10.5, RequiredDate = Start, RequiredOrderDate = Start.AddDays(-2), RequiredSupplierShipmentDate = Start.AddDays(-1), SupplierId = "S1", PurchaseOrderId = "PO1", CustomerId = "MIDEVIO", CustomerOrderID = "O1" },
				new MaterialRequirement { MaterialId = "MAT2", Quantity = 3, CustomerId = "C2" } };
			MaterialRequirementConverter converter = new MaterialRequirementConverter(contextInfo);

			string xml = null;
			Host.InCulture("tr-TR", () => xml = converter.ConvertToXml(requirements));

			Assert.True(converter.IsValidXml);
			// Every optional attribute is present when set. The date offsets of minus two days and
			// minus one day show as the 12th and the 13th, and the company customer again becomes
			// an empty CustomerID.
			Assert.Contains("<MaterialReq MaterialId=\"MAT1\" Quantity=\"10.5\" ReqDate=\"2026-12-14T08:00:00\" ReqOrderDate=\"2026-12-12T08:00:00\" ReqSupplierShipDate=\"2026-12-13T08:00:00\" SupplierID=\"S1\" PurchaseOrderID=\"PO1\" CustomerID=\"\" CustomerOrderID=\"O1\" />", xml);
			// Only MaterialId, Quantity and CustomerID are set here, and only those three
			// attributes appear.
			Assert.Contains("<MaterialReq MaterialId=\"MAT2\" Quantity=\"3\" CustomerID=\"C2\" />", xml);
		}

		[Fact]
		public void StockForecastConverter_WritesTwoDecimals()
		{
			StockForecast[] forecasts = {
				new StockForecast { MaterialId = "MAT1", ForecastedQuantity = 100, ForecastedDate = Start },
				new StockForecast { MaterialId = "MAT2", ForecastedQuantity = 2.456, ForecastedDate = Start.AddDays(1) } };
			StockForecastConverter converter = new StockForecastConverter(contextInfo);

			string xml = null;
			Host.InCulture("tr-TR", () => xml = converter.ConvertToXml(forecasts));

			Assert.True(converter.IsValidXml);
			// Stock forecasts always write two decimals, so 100 becomes 100.00, unlike the trimmed
			// quantities of the other converters.
			Assert.Contains("<StockForecast MaterialID=\"MAT1\" Quantity=\"100.00\" ForecastDate=\"2026-12-14T08:00:00\" />", xml);
			// 2.456 rounds to 2.46. The date of Start plus one day reads as the 15th.
			Assert.Contains("<StockForecast MaterialID=\"MAT2\" Quantity=\"2.46\" ForecastDate=\"2026-12-15T08:00:00\" />", xml);
		}

		[Fact]
		public void PlanAlertConverter_LeavesANullSourceIdOut()
		{
			PlanAlert[] alerts = {
				new PlanAlert { AlertSource = AlertSourceType.WorkOrderAlert, ViolatedConstraint = ViolatedConstraintType.CapacityConstraint, SourceId = "WO1", ViolationTime = Start, MaterialId = "MAT1", Quantity = 500.343, Description = "Kapasite aşıldı" },
				new PlanAlert { ViolationTime = Start, MaterialId = "MAT2", Quantity = 1, Description = "" } };
			PlanAlertConverter converter = new PlanAlertConverter(contextInfo);

			string xml = null;
			Host.InCulture("tr-TR", () => xml = converter.ConvertToXml(alerts));

			Assert.True(converter.IsValidXml);
			// 500.343 rounds to 500.34. The Turkish characters in the description pass through
			// into the attribute unchanged.
			Assert.Contains("<PlanAlert AlertType=\"WorkOrderAlert\" ConstraintType=\"CapacityConstraint\" SourceId=\"WO1\" ViolationTime=\"2026-12-14T08:00:00\" MaterialId=\"MAT1\" Quantity=\"500.34\" Description=\"Kapasite aşıldı\" />", xml);
			// The second alert sets neither source nor constraint, yet ConstraintType shows
			// CapacityConstraint, the value the enum defaults to. Its null SourceId produces no
			// attribute between ConstraintType and ViolationTime.
			Assert.Contains("ConstraintType=\"CapacityConstraint\" ViolationTime=\"2026-12-14T08:00:00\" MaterialId=\"MAT2\"", xml);
		}

		[Fact]
		public void PerformanceMeasureConverter_WritesEachMachine()
		{
			PlanPerformance[] performances = {
				new PlanPerformance { MachineId = "M1", TotalSetupTime = 30, UtilizationRate = 0.5, SetupChangeCount = 2 },
				new PlanPerformance { MachineId = "M2", TotalSetupTime = 0, UtilizationRate = 0.8765, SetupChangeCount = 0 } };
			PerformanceMeasureConverter converter = new PerformanceMeasureConverter(contextInfo);

			string xml = null;
			Host.InCulture("tr-TR", () => xml = converter.ConvertToXml(performances));

			Assert.True(converter.IsValidXml);
			// UtilizationRate has fixed two decimals, so 0.5 becomes 0.50. SetupTime is written as
			// a plain integer.
			Assert.Contains("<Performance MachineId=\"M1\" SetupTime=\"30\" UtilizationRate=\"0.50\" SetupChangeCnt=\"2\" />", xml);
			// 0.8765 rounds to 0.88. A zero setup time and a zero count are still written, not
			// left out.
			Assert.Contains("<Performance MachineId=\"M2\" SetupTime=\"0\" UtilizationRate=\"0.88\" SetupChangeCnt=\"0\" />", xml);
		}

		[Fact]
		public void DemandShipmentConverter_WritesTheCompanyAsAnEmptyCustomer()
		{
			DemandShipment[] shipments = {
				new DemandShipment { MaterialId = "MAT1", Quantity = 12.5, ShipmentDate = Start, CustomerId = "MIDEVIO" },
				new DemandShipment { MaterialId = "MAT2", Quantity = 4, ShipmentDate = Start, CustomerOrderId = "O2" } };
			DemandShipmentConverter converter = new DemandShipmentConverter(contextInfo);

			string xml = null;
			Host.InCulture("tr-TR", () => xml = converter.ConvertToXml(shipments));

			Assert.True(converter.IsValidXml);
			// The company id is emptied and the unset CustomerOrderId is left out.
			Assert.Contains("<Shipment MaterialId=\"MAT1\" Quantity=\"12.5\" ShipmentDate=\"2026-12-14T08:00:00\" CustomerId=\"\" />", xml);
			// With no CustomerId set, the customer attribute is left out completely, and the order
			// id is written instead.
			Assert.Contains("<Shipment MaterialId=\"MAT2\" Quantity=\"4\" ShipmentDate=\"2026-12-14T08:00:00\" CustomerOrderId=\"O2\" />", xml);
		}

		[Fact]
		public void DataIntegrityAlertConverter_WritesEachAlert()
		{
			DataIntegrityAlert[] alerts = {
				new DataIntegrityAlert { MessageCode = "E01", Message = "Eksik ağırlık", SourceType = AlertSourceType.WorkOrderAlert, SourceId = "WO1", Severity = AlertSeverityType.Error },
				new DataIntegrityAlert { MessageCode = "W02", Message = "Uyarı", Severity = AlertSeverityType.Warning } };
			DataIntegrityAlertConverter converter = new DataIntegrityAlertConverter(contextInfo);

			// This test runs in the process's current culture, since the strings hold no numbers
			// or dates.
			string xml = converter.ConvertToXml(alerts);

			Assert.True(converter.IsValidXml);
			Assert.Contains("<DataIntegrityAlert MessageCode=\"E01\" Message=\"Eksik ağırlık\" AlertSourceType=\"WorkOrderAlert\" SourceId=\"WO1\" AlertSeverityType=\"Error\" />", xml);
			// The unset SourceType still writes WorkOrderAlert, while the unset SourceId is left
			// out.
			Assert.Contains("<DataIntegrityAlert MessageCode=\"W02\" Message=\"Uyarı\" AlertSourceType=\"WorkOrderAlert\" AlertSeverityType=\"Warning\" />", xml);
		}

		[Fact]
		public void CreateTestData_ConvertsToValidXml()
		{
			// Each converter's own CreateTestData output must also convert to valid XML under the
			// comma culture. This covers every converter except the data integrity one.
			Host.InCulture("tr-TR", () =>
			{
				ScheduleConverter schedules = new ScheduleConverter(contextInfo);
				schedules.ConvertToXml(schedules.CreateTestData());
				MaterialRequirementConverter requirements = new MaterialRequirementConverter(contextInfo);
				requirements.ConvertToXml(requirements.CreateTestData());
				StockForecastConverter forecasts = new StockForecastConverter(contextInfo);
				forecasts.ConvertToXml(forecasts.CreateTestData());
				PlanAlertConverter alerts = new PlanAlertConverter(contextInfo);
				alerts.ConvertToXml(alerts.CreateTestData());
				PerformanceMeasureConverter performances = new PerformanceMeasureConverter(contextInfo);
				performances.ConvertToXml(performances.CreateTestData());
				DemandShipmentConverter shipments = new DemandShipmentConverter(contextInfo);
				shipments.ConvertToXml(shipments.CreateTestData());

				// The validity flags are read after all six conversions, so each flag reflects
				// only its own converter's last call.
				Assert.True(schedules.IsValidXml && requirements.IsValidXml && forecasts.IsValidXml);
				Assert.True(alerts.IsValidXml && performances.IsValidXml && shipments.IsValidXml);
			});
		}
	}
}
