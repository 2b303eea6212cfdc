/*
 * Turns an array of stock forecasts into a StockForecasts XML document with one StockForecast
 * element each, validates it against the schema configured for StockForecasts, and returns it as a
 * windows-1254 decoded string. IsValidXml holds the result of the latest ConvertToXml call and is
 * false until a call validates without errors. CreateTestData yields a single sample forecast.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Text;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelDataBuilderXML
{
	/// <summary>
	/// Converts ModelData's StockForecast[] to its XML counterpart
	/// </summary>
	public class StockForecastConverter
	{
		private bool isValidXml = false;
		private InstanceContextInfo processorContextInfo = null;

		public StockForecastConverter(InstanceContextInfo processorContextInfo)
		{
			this.processorContextInfo = processorContextInfo;
		}
		
		/// <summary>
		///  Method to create an array of stock forecasts for testing
		/// </summary>
		public StockForecast[] CreateTestData()
		{
			StockForecast[] stockForecasts = new StockForecast[1];
			
			for (int index = 0; index < 1; index++)
			{
				stockForecasts[index] = new StockForecast();
				stockForecasts[index].MaterialId = "hhhppp33";
				stockForecasts[index].ForecastedQuantity = 100;
				// Convert.ToDateTime parses the string with the current thread culture, so how
				// this date is read depends on that culture.
				stockForecasts[index].ForecastedDate = Convert.ToDateTime("20-05-2005");
			}
			
			return stockForecasts;
			
		}

		/// <summary>
		///  Method to convert the data into XML and validate it
		/// </summary>
		public string ConvertToXml(StockForecast[] stockForecastData)
		{
			XmlTextWriter xmlWriter = null;
			string resultXml = null;
			
			MemoryStream memStream = null;
			try
			{
			// Unlike ScheduleConverter, the configuration lookups sit inside the try, so a failure
			// there still reaches the finally block.
			string localName = ProcessorConfigurationView.GetNamespaceData("StockForecasts").Schema;
			string nsUri = ProcessorConfigurationView.GetProcessorSettings().SchemaUri;
			memStream = new MemoryStream();
			xmlWriter = new XmlTextWriter(memStream,Encoding.GetEncoding("windows-1254"));

			xmlWriter.WriteStartDocument();
			xmlWriter.Formatting = Formatting.Indented;
			// Zero indentation with Indented formatting gives one element per line with no leading
			// spaces.
			xmlWriter.Indentation = 0;

			//write root element
			xmlWriter.WriteStartElement("StockForecasts",localName);

			//write each stock forecast
			if (stockForecastData != null && stockForecastData.Length > 0)
			{
				foreach (StockForecast oneStockForecast in stockForecastData)
				{
					xmlWriter.WriteStartElement("StockForecast");
					xmlWriter.WriteAttributeString("MaterialID", oneStockForecast.MaterialId.ToString());
                    // "F2" always writes two decimals with a period separator, e.g. 100 becomes
                    // "100.00".
                    xmlWriter.WriteAttributeString("Quantity", MideVio.Neo.SharedLibrary.Common.RoundDoubleValue(oneStockForecast.ForecastedQuantity).ToString("F2",NumberFormatInfo.InvariantInfo));
					string dt = oneStockForecast.ForecastedDate.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
					// Inserting "T" at index 10 turns "2005-05-2000:00:00" into
					// "2005-05-20T00:00:00".
					dt = dt.Insert(10,"T");
					xmlWriter.WriteAttributeString("ForecastDate", dt);
					xmlWriter.WriteEndElement();
				}
			}
			
			xmlWriter.WriteEndElement();
			// Every element is already closed here, so this only ends the document.
			xmlWriter.WriteEndDocument();
			xmlWriter.Flush();
			// The string is taken before validation; ToArray reads the full buffer, so the
			// validator's use of the stream does not change the returned XML.
			resultXml = Encoding.GetEncoding("windows-1254").GetString(memStream.ToArray());

				// validate the xml created
				XmlValidator xmlValidator = new XmlValidator(memStream,localName, (nsUri + localName));
				xmlValidator.ProcessorContextInfo = this.processorContextInfo;
				xmlValidator.Validate();
				// Errors are logged but the XML is still returned; callers learn of the failure
				// only through IsValidXml.
				if (xmlValidator.ErrorCount == 0)
					isValidXml = true;
				else
				{
					isValidXml = false;
					xmlValidator.LogValidationErrors();
				}
			}//end try
			finally
			{
				//close the text writer and stream
				if (xmlWriter != null)
					xmlWriter.Close();
				if (memStream != null)
					memStream.Close();
			}
			return resultXml;
		}

		public bool IsValidXml
		{
			get
			{
				return this.isValidXml;
			}
		}
	}
}
