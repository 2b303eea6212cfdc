/*
 * Tests how ModelDataBuilder opens and indexes a data file and how it hands out single blocks. The
 * block index must list the sample's blocks in file order, and the blocks must sit back to back.
 * GetData must return each block as a stream at position 0 and set IsDataValid per call. Broken
 * signatures and a missing source name must be logged and then raise ApplicationException.
 */
using System;
using System.Linq;
using MideVio.Neo.ModelData;
using Xunit;

namespace MideVio.Neo.ModelDataBuilderXML.Tests
{
	public class DataSourceTests
	{
		/// <summary>
		/// The block names in the order the sample file holds them. The index assertion below
		/// compares against this order exactly.
		/// </summary>
		private static readonly string[] InputBlocks = { "Customers", "Demands", "LocationLinks", "Suppliers", "Materials", "OffTimeCalendars", "Operations", "FixProdOrders", "Resources", "Routes", "Shifts", "Workstations" };

		[Fact]
		public void InitiateDataSource_IndexesEveryBlockOfTheSampleFile()
		{
			ModelDataBuilder builder = Host.Open(Host.SampleFile);

			DataBlockElement[] blocks = builder.GetDataBlockElements();
			Assert.Equal(InputBlocks, blocks.Select(block => block.BlockName));
			Assert.Equal(9, blocks[0].StartPosition);
			// Each block starts right where the previous one ends, at start plus length.
			Assert.Equal(blocks[0].StartPosition + blocks[0].Length, blocks[1].StartPosition);
		}

		[Fact]
		public void GetData_ReturnsEachBlockValidAndAtItsStart()
		{
			ModelDataBuilder builder = Host.Open(Host.SampleFile);

			foreach (string blockName in InputBlocks)
			{
				object data = builder.GetData(blockName);
				Assert.True(builder.IsDataValid, blockName);
				Assert.Equal(0, ((System.IO.Stream)data).Position);
				Assert.Contains("<" + blockName + " xmlns=\"" + blockName + ".xsd\">", Host.Text(data));
			}
		}

		[Fact]
		public void GetData_BlockThatBreaksItsSchema_IsInvalidAndLogged()
		{
			// Changing the first IsTraceable value to a non-boolean breaks the Customers block
			// against its schema but leaves the other blocks intact.
			ModelDataBuilder builder = Host.Open(Host.SampleCopy("IsTraceable=\"false\"", "IsTraceable=\"fals0\""));

			string log = Host.CaptureLog(() => builder.GetData("Customers"));

			Assert.False(builder.IsDataValid);
			Assert.Contains("IsTraceable", log);
			// IsDataValid reflects only the last GetData call, so a valid block read after the
			// broken one sets it back to true.
			builder.GetData("Demands");
			Assert.True(builder.IsDataValid);
		}

		[Fact]
		public void InitiateDataSource_BadSignatureOrNoName_ThrowsAfterLogging()
		{
			// The first copy alters the first signature occurrence, which the log reports as the
			// header. The second alters the occurrence after a line break, which it reports as the
			// footer.
			string[] files = { Host.SampleCopy("NEOSIGN", "NEOSIGX"), Host.SampleCopy("\r\nNEOSIGN", "\r\nNEOSIGX") };
			string[] messages = { "header signature", "footer signature" };
			for (int i = 0; i < files.Length; i++)
			{
				string log = Host.CaptureLog(() => Assert.Throws<ApplicationException>(() => Host.Open(files[i])));
				Assert.Contains(messages[i], log);
			}

			ModelDataBuilder unnamed = Host.Builder();
			// InitiateDataSource is called without setting DataSourceName, which must log and
			// throw instead of opening anything.
			string unnamedLog = Host.CaptureLog(() => Assert.Throws<ApplicationException>(() => unnamed.InitiateDataSource()));
			Assert.Contains("data source name is not set", unnamedLog);
		}
	}
}
