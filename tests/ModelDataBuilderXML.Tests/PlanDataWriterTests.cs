/*
 * Tests PlanDataWriter end to end. A writer gets result arrays and writes them to a file, and
 * ModelDataBuilder reads that file back as a signed data source. Only the arrays that were set
 * become blocks, in a fixed order. A block that fails validation sets a Failure status naming it,
 * while a file that cannot be written raises its I/O exception after logging it.
 */
using System;
using System.IO;
using System.Linq;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using Xunit;

namespace MideVio.Neo.ModelDataBuilderXML.Tests
{
	public class PlanDataWriterTests
	{
		private static readonly DateTime Start = new DateTime(2026, 12, 14, 8, 0, 0);

		/// <summary>
		/// Every writer needs a context and a target path before WriteData. This helper sets both
		/// and leaves the data arrays for each test.
		/// </summary>
		private static PlanDataWriter Writer(string file)
		{
			PlanDataWriter writer = new PlanDataWriter();
			writer.ProcessorContextInfo = new InstanceContextInfo();
			writer.SourceName = file;
			return writer;
		}

		[Fact]
		public void WriteData_WritesTheSetBlocksAsASignedFile()
		{
			string file = Path.GetTempFileName();
			PlanDataWriter writer = Writer(file);
			// The non-ASCII machine id checks that the written text survives the file's encoding
			// and comes back the same through the reader.
			writer.ScheduleData = new[] {
				new Schedule { MachineId = "Makine_Ş1", OperationId = "OP1", Quantity = 5, SetupStartTime = Start, SetupEndTime = Start, OperationStartTime = Start, OperationEndTime = Start },
				new Schedule { MachineId = "M2", OperationId = "OP2", Quantity = 7, SetupStartTime = Start, SetupEndTime = Start, OperationStartTime = Start, OperationEndTime = Start } };
			writer.PlanPerformanceData = new[] {
				new PlanPerformance { MachineId = "M1", TotalSetupTime = 30, UtilizationRate = 0.5, SetupChangeCount = 2 },
				new PlanPerformance { MachineId = "M2", TotalSetupTime = 15, UtilizationRate = 0.25, SetupChangeCount = 1 } };
			writer.DemandShipmentData = new[] {
				new DemandShipment { MaterialId = "MAT1", Quantity = 1, ShipmentDate = Start, CustomerId = "C1" },
				new DemandShipment { MaterialId = "MAT2", Quantity = 2, ShipmentDate = Start, CustomerId = "C2" } };

			writer.WriteData();

			Assert.Equal(ProcessCompletionType.Success, writer.Status);
			ModelDataBuilder reader = Host.Open(file);
			// Reading the file back proves it has valid signatures and contains only the three set
			// blocks, in this order.
			Assert.Equal(new[] { "PlannedSchedule", "PerformanceMeasures", "DemandShipments" }, reader.GetDataBlockElements().Select(block => block.BlockName));
			string[] expected = { "MachineId=\"Makine_Ş1\"", "MachineId=\"M2\" SetupTime=\"15\"", "MaterialId=\"MAT2\" Quantity=\"2\"" };
			for (int i = 0; i < expected.Length; i++)
			{
				string xml = Host.Text(reader.GetData(reader.GetDataBlockElements()[i].BlockName));
				Assert.True(reader.IsDataValid);
				Assert.Contains(expected[i], xml);
			}
		}

		[Fact]
		public void WriteData_InvalidBlock_FailsNamingIt()
		{
			PlanDataWriter writer = Writer(Path.GetTempFileName());
			// The control character makes MaterialRequirements invalid XML, while the
			// StockForecasts block stays valid.
			writer.MaterialRequirementData = new[] { new MaterialRequirement { MaterialId = "MAT\u0001", Quantity = 1 } };
			writer.StockForecastData = new[] { new StockForecast { MaterialId = "MAT1", ForecastedDate = Start } };

			string log = Host.CaptureLog(() => writer.WriteData());

			Assert.Equal(ProcessCompletionType.Failure, writer.Status);
			// The status description names only the failing block, not the valid one written
			// alongside it.
			Assert.Contains("MaterialRequirements", writer.StatusDescription);
			Assert.DoesNotContain("StockForecasts", writer.StatusDescription);
			Assert.Contains("invalid character", log);
		}

		[Fact]
		public void WriteData_UnwritableFile_ThrowsAfterLogging()
		{
			PlanDataWriter writer = Writer(Path.Combine(Path.GetTempPath(), "no-such-folder", "plan.dat"));
			// Even an empty array counts as set, so WriteData tries to create the file in the
			// missing folder.
			writer.StockForecastData = new StockForecast[0];

			string log = Host.CaptureLog(() => Assert.Throws<DirectoryNotFoundException>(() => writer.WriteData()));

			Assert.Contains("DirectoryNotFoundException", log);
		}
	}
}
