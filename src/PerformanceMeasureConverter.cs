/*
 * Writes per-machine plan performance figures as a PerformanceMeasures XML document, with one
 * Performance element per entry. It checks the document against the schema at SchemaUri plus the
 * configured namespace. The returned string is decoded from the stream before validation runs, and
 * the result of validation is reported through IsValidXml, with errors logged rather than thrown.
 * CreateTestData produces forty machines with steadily rising setup figures and random utilization
 * for trying the conversion.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using Common = MideVio.Neo.SharedLibrary.Common;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class PerformanceMeasureConverter
	{
		public bool IsValidXml
		{
			get { return isValidXml; }
		}
		private bool isValidXml = false;
		private InstanceContextInfo processorContextInfo = null;

		public PerformanceMeasureConverter(InstanceContextInfo processorContextInfo)
		{
			this.processorContextInfo = processorContextInfo;
		}

		public PlanPerformance[] CreateTestData () 
		{
			int rowCount = 40;
			PlanPerformance[] performance = new PlanPerformance[rowCount];
			Random random = new Random();
			for (int i=0; i< rowCount; i++)
			{
				performance[i] = new PlanPerformance ();
				performance[i].MachineId = "Machine_" + i;
				// Setup time grows by ten per row and setup change count by one, so row 0 gets 10
				// and 1, and row 39 gets 400 and 40.
				performance[i].TotalSetupTime= (i+1)*10;
				performance[i].UtilizationRate = random.NextDouble();
				performance[i].SetupChangeCount = i+1;
			}
			return performance;
		}

		public string ConvertToXml(PlanPerformance[] performance)
		{	
			NumberFormatInfo customNumbers = NumberFormatInfo.InvariantInfo;
		
			MemoryStream memStream		= null;
			XmlTextWriter xmlTextWriter = null;
			string xmlData = null;

			try
			{
				string perfNamespace	= ProcessorConfigurationView.GetNamespaceData("PerformanceMeasures").Schema;			
				string performSchemaUri	= ProcessorConfigurationView.GetProcessorSettings().SchemaUri;			

				memStream = new MemoryStream();
				xmlTextWriter = new XmlTextWriter(memStream, System.Text.Encoding.GetEncoding("windows-1254"));

				xmlTextWriter.WriteStartDocument();
				xmlTextWriter.Formatting = Formatting.Indented;
				xmlTextWriter.Indentation = 0;
		
				xmlTextWriter.WriteStartElement("PerformanceMeasures", perfNamespace);

				if (performance != null && performance.Length > 0 )
				{
					foreach (PlanPerformance perform in performance)
					{
						xmlTextWriter.WriteStartElement("Performance");
					
						xmlTextWriter.WriteAttributeString("MachineId", perform.MachineId);
						xmlTextWriter.WriteAttributeString("SetupTime", perform.TotalSetupTime.ToString());
						// After Common.RoundDoubleValue, the F2 format fixes exactly two decimals
						// with the invariant dot separator, so a rounded value of 0.5 is written
						// as 0.50.
						xmlTextWriter.WriteAttributeString("UtilizationRate", Common.RoundDoubleValue(perform.UtilizationRate).ToString("F2",customNumbers));
						xmlTextWriter.WriteAttributeString("SetupChangeCnt", perform.SetupChangeCount.ToString());
					
						xmlTextWriter.WriteEndElement();
					}
				}

				xmlTextWriter.WriteEndElement();
				xmlTextWriter.Flush();
												
				// The text is captured before validation, so the same XML string is returned
				// whether or not the schema check succeeds.
				xmlData = System.Text.Encoding.GetEncoding("windows-1254").GetString(memStream.ToArray());

				XmlValidator xmlValidator = new XmlValidator (memStream, perfNamespace, performSchemaUri + perfNamespace);
				xmlValidator.ProcessorContextInfo = this.processorContextInfo;
				xmlValidator.Validate();
				if (xmlValidator.ErrorCount == 0)
					this.isValidXml = true;				
				else
				{
					this.isValidXml = false;
					xmlValidator.LogValidationErrors();
				}
			}
			finally
			{
				if (xmlTextWriter != null)
					xmlTextWriter.Close();

				if (memStream != null)
					memStream.Close();
			}
				
			return xmlData;
		}
	}
}
