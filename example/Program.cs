/*
 * Parses two arguments, opens the data file through a ModelDataBuilder and builds each input block
 * in a fixed order. For every block it prints whether the data is valid and how many objects were
 * built. It then fills a PlanDataWriter with each converter's test data and writes the plan file.
 * One InstanceContextInfo is shared by the builder, the writer and every converter. Exit code 2
 * means wrong usage, 1 means the data source failed to open or the write did not succeed, and 0
 * means success.
 */
using System;
using System.Collections;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelDataBuilderXML.Example
{
	/// <summary>
	/// Does the host's part: reads every input block of a signed data file into model objects,
	/// then writes the converters' test data into a plan file.
	/// Usage: dotnet run --project example -- &lt;data file&gt; &lt;plan file&gt;
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			// Exit code 2 is kept for wrong usage so it can be told apart from the processing
			// failures that return 1.
			if (args.Length != 2)
			{
				Console.Error.WriteLine("Usage: dotnet run --project example -- <data file> <plan file>");
				return 2;
			}

			InstanceContextInfo contextInfo = new InstanceContextInfo();

			ModelDataBuilder builder = new ModelDataBuilder();
			builder.ProcessorContextInfo = contextInfo;
			builder.DataSourceName = args[0];
			try
			{
				// This call must succeed before GetData is used. On failure the program stops
				// without building any block or writing a plan.
				builder.InitiateDataSource();
			}
			catch (Exception)
			{
				// InitiateDataSource has logged the error.
				return 1;
			}

			// Suppliers come before materials, which take them.
			Hashtable suppliers = null;
			// Suppliers is listed before Materials so that the Materials case receives the
			// Hashtable built just before it. If Materials came first, CreateMaterials would get
			// null.
			string[] blockNames = { "Customers", "Demands", "LocationLinks", "Suppliers", "Materials", "OffTimeCalendars", "Operations", "FixProdOrders", "Resources", "Routes", "Shifts", "Workstations" };
			foreach (string blockName in blockNames)
			{
				// GetData's result is passed unchanged to the Create method whose case matches the
				// block name.
				object data = builder.GetData(blockName);
				int count = 0;
				switch (blockName)
				{
					case "Customers": count = builder.CreateCustomers(data).Count; break;
					// Demands and LocationLinks come back as arrays, so their size is read with
					// Length. The other blocks come back as Hashtables and use Count.
					case "Demands": count = builder.CreateDemands(data).Length; break;
					case "LocationLinks": count = builder.CreateLocationLinks(data).Length; break;
					case "Suppliers": suppliers = builder.CreateSuppliers(data); count = suppliers.Count; break;
					case "Materials": count = builder.CreateMaterials(data, suppliers).Count; break;
					case "OffTimeCalendars": count = builder.CreateOffTimeCalendars(data).Count; break;
					case "Operations": count = builder.CreateOperations(data).Count; break;
					case "FixProdOrders": count = builder.CreatePlannedProductionOrders(data).Count; break;
					case "Resources": count = builder.CreateResources(data).Count; break;
					case "Routes": count = builder.CreateRoutes(data).Count; break;
					case "Shifts": count = builder.CreateShifts(data).Count; break;
					case "Workstations": count = builder.CreateWorkstations(data).Count; break;
				}
				// IsDataValid is read right after each block is built, so each line reports the
				// builder's state at that point.
				Console.WriteLine("{0}: valid {1}, {2} built", blockName, builder.IsDataValid, count);
			}

			PlanDataWriter writer = new PlanDataWriter();
			writer.ProcessorContextInfo = contextInfo;
			// Each converter is given the same context as the builder, and its test data stands in
			// for real plan output.
			writer.ScheduleData = new ScheduleConverter(contextInfo).CreateTestData();
			writer.MaterialRequirementData = new MaterialRequirementConverter(contextInfo).CreateTestData();
			writer.StockForecastData = new StockForecastConverter(contextInfo).CreateTestData();
			writer.PlanAlertData = new PlanAlertConverter(contextInfo).CreateTestData();
			writer.PlanPerformanceData = new PerformanceMeasureConverter(contextInfo).CreateTestData();
			writer.DemandShipmentData = new DemandShipmentConverter(contextInfo).CreateTestData();
			writer.SourceName = args[1];
			writer.WriteData();

			Console.WriteLine("Status: {0} {1}", writer.Status, writer.StatusDescription);
			// Both None and Failure map to exit code 1.
			return writer.Status == ProcessCompletionType.Success ? 0 : 1;
		}
	}
}
