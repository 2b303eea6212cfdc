using System;
using System.Collections;
using System.Text;
using MideVio.Neo.ModelData;
using System.Xml;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MideVio.Neo.SharedLibrary;
using Common = MideVio.Neo.SharedLibrary.Common;

namespace MideVio.Neo.ModelDataBuilderXML
{
	/// <summary>
	/// The IPlanDataWriter implementation to write the planner output into XML
	/// </summary>
	public class PlanDataWriter : IPlanDataWriter
	{
		// local member variables
        private Schedule[] scheduleData = null;
        private MaterialRequirement[] materialRequirementData = null;
        private StockForecast[] stockForecastData = null;
        private PlanAlert[] planAlertData = null;
        private PlanPerformance[] planPerformanceData = null;
        private DemandShipment[] demandShipmentData = null;
        private DataIntegrityAlert[] dataIntegrityAlertData = null;
        /// <summary>
        /// There is no default context; the ProcessorContextInfo getter throws rather than return
        /// this null.
        /// </summary>
        private InstanceContextInfo processorContextInfo = null;

        /// <summary>
        /// SourceName and StatusDescription start as empty strings, not null, so reading them
        /// before a write gives "".
        /// </summary>
        private string fileName = "";
        /// <summary>
        /// default(ProcessCompletionType) is the enum member with value zero until a write sets the
        /// status.
        /// </summary>
        private ProcessCompletionType status = default(ProcessCompletionType);
        private string statusDescription = "";

		// constructor
		public PlanDataWriter()
		{
		}

        #region Interface implementation

        /// <summary>
        /// Implementation of the ProcessContext Info
        /// Initializes the context Info
        /// </summary>
        public InstanceContextInfo ProcessorContextInfo
        {
            get
            {
                // Reading the context before it is assigned throws instead of returning null, so
                // the writer must be given its context before use.
                if (this.processorContextInfo == null)
                {
                    throw new NullReferenceException(MideVio.Neo.SharedLibrary.StringResources.NeoModelDataBuilderXML_ModelDataBuilder_ContextInfoNotInitialized("ModelDataBuilderXML.PlanDataWriter"));
                }
                return this.processorContextInfo;
            }
            set
            {
                this.processorContextInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets the Source name for the writer
        /// Used with File output and is the full path to the XML generated
        /// </summary>
        public string SourceName
        {
            // get and set the source file name
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Gets a description of the status after writing the data
        /// </summary>
        public string StatusDescription
        {
            get
            {
                return statusDescription;
            }
        }

        /// <summary>
        /// Gets the completion status of writing the data
        /// </summary>
        public ProcessCompletionType Status
        {
            get
            {
                return status;
            }
        }

        /// <summary>
        /// Sets the Material Requirement Data
        /// </summary>
        public MaterialRequirement[] MaterialRequirementData
        {
            set
            {
                // The data setters keep the caller's array reference, so later changes to that
                // array are seen here.
                this.materialRequirementData = value;
            }
        }

        /// <summary>
        /// Sets the Stock Forecast Data
        /// </summary>
        public StockForecast[] StockForecastData
        {
            set
            {
                this.stockForecastData = value;
            }
        }

        /// <summary>
        /// Sets the Plan Alert Data
        /// </summary>
        public PlanAlert[] PlanAlertData
        {
            set
            {
                this.planAlertData = value;
            }
        }

        /// <summary>
        /// Sets the Schedule Data
        /// </summary>
        public Schedule[] ScheduleData
        {
            set
            {
                this.scheduleData = value;
            }
        }

        /// <summary>
        /// Sets the Plan Performance Data
        /// </summary>
        public PlanPerformance[] PlanPerformanceData
        {
            set
            {
                this.planPerformanceData = value;
            }
        }

        /// <summary>
        /// Sets the Demand Shipment Data
        /// </summary>
        public DemandShipment[] DemandShipmentData
        {
            set
            {
                this.demandShipmentData = value;
            }
        }

        /// <summary>
        /// Sets the Data Integrity Alert Data
        /// </summary>
        public DataIntegrityAlert[] DataIntegrityAlertData
        {
            set
            {
                this.dataIntegrityAlertData = value;
            }
        }

        /// <summary>
        /// Writes the signed file at SourceName: NEOSIGN, one block for each data array that was
        /// set, the footer made by ConvertData, its length as four digits, and NEOSIGN. Status is
        /// Failure, with the invalid blocks named, when any block's XML fails its schema.
        /// </summary>
        public void WriteData()
        {
            try
            {
                ArrayList footerData = new ArrayList();
                ArrayList invalidBlocks = new ArrayList();

                using (FileStream fstream = new FileStream(SourceName, FileMode.Create))
                {
                    WriteText(fstream, "NEOSIGN\r\n", Encoding.ASCII);

                    if (scheduleData != null)
                    {
                        ScheduleConverter scheduleConverter = new ScheduleConverter(ProcessorContextInfo);
                        WriteBlock(fstream, footerData, invalidBlocks, "PlannedSchedule", scheduleConverter.ConvertToXml(scheduleData), scheduleConverter.IsValidXml);
                    }
                    if (materialRequirementData != null)
                    {
                        MaterialRequirementConverter materialRequirementConverter = new MaterialRequirementConverter(ProcessorContextInfo);
                        WriteBlock(fstream, footerData, invalidBlocks, "MaterialRequirements", materialRequirementConverter.ConvertToXml(materialRequirementData), materialRequirementConverter.IsValidXml);
                    }
                    if (stockForecastData != null)
                    {
                        StockForecastConverter stockForecastConverter = new StockForecastConverter(ProcessorContextInfo);
                        WriteBlock(fstream, footerData, invalidBlocks, "StockForecasts", stockForecastConverter.ConvertToXml(stockForecastData), stockForecastConverter.IsValidXml);
                    }
                    if (planAlertData != null)
                    {
                        PlanAlertConverter planAlertConverter = new PlanAlertConverter(ProcessorContextInfo);
                        WriteBlock(fstream, footerData, invalidBlocks, "PlanAlerts", planAlertConverter.ConvertToXml(planAlertData), planAlertConverter.IsValidXml);
                    }
                    if (planPerformanceData != null)
                    {
                        PerformanceMeasureConverter performanceMeasureConverter = new PerformanceMeasureConverter(ProcessorContextInfo);
                        WriteBlock(fstream, footerData, invalidBlocks, "PerformanceMeasures", performanceMeasureConverter.ConvertToXml(planPerformanceData), performanceMeasureConverter.IsValidXml);
                    }
                    if (demandShipmentData != null)
                    {
                        DemandShipmentConverter demandShipmentConverter = new DemandShipmentConverter(ProcessorContextInfo);
                        WriteBlock(fstream, footerData, invalidBlocks, "DemandShipments", demandShipmentConverter.ConvertToXml(demandShipmentData), demandShipmentConverter.IsValidXml);
                    }
                    if (dataIntegrityAlertData != null)
                    {
                        DataIntegrityAlertConverter dataIntegrityAlertConverter = new DataIntegrityAlertConverter(ProcessorContextInfo);
                        WriteBlock(fstream, footerData, invalidBlocks, "DataIntegrityAlerts", dataIntegrityAlertConverter.ConvertToXml(dataIntegrityAlertData), dataIntegrityAlertConverter.IsValidXml);
                    }

                    string footer = ConvertData((DataBlockElement[])footerData.ToArray(typeof(DataBlockElement)));
                    WriteText(fstream, footer + "\r\n" + footer.Length.ToString("0000") + "\r\nNEOSIGN", Encoding.ASCII);
                }

                if (invalidBlocks.Count == 0)
                {
                    status = ProcessCompletionType.Success;
                    statusDescription = "";
                }
                else
                {
                    status = ProcessCompletionType.Failure;
                    statusDescription = "Invalid XML in the blocks: " + String.Join(", ", (string[])invalidBlocks.ToArray(typeof(string)));
                }
            }
            catch (Exception exp)
            {
                Common.WriteLog(ProcessorContextInfo, exp.ToString(), @"NeoRequestProcessorLog", 0, 0, Severity.Error, String.Empty, null);
                throw;
            }
        }

        #endregion Interface implementation

        /// <summary>
        /// Writes one block's XML as windows-1254 bytes and adds its footer entry.
        /// </summary>
        private void WriteBlock(FileStream fstream, ArrayList footerData, ArrayList invalidBlocks, string blockName, string xml, bool isValidXml)
        {
            DataBlockElement block = new DataBlockElement();
            block.BlockName = blockName;
            block.StartPosition = (int)fstream.Position;
            block.Length = WriteText(fstream, xml, Encoding.GetEncoding("windows-1254"));
            footerData.Add(block);

            if (!isValidXml)
                invalidBlocks.Add(blockName);
        }

        private int WriteText(FileStream fstream, string text, Encoding encoding)
        {
            byte[] data = encoding.GetBytes(text);
            fstream.Write(data, 0, data.Length);
            return data.Length;
        }

		/// <summary>
		///  Method to convert the DataBlock array into XML string, returns the XML
		/// </summary>
		private string ConvertData(DataBlockElement[] footerData)
		{
			// Builds <Footer><DataBlocks> with one child per block, named after the block and
			// carrying StartPos and Length. A null footerData array throws.
			XmlDocument xmlDoc = new XmlDocument();

			XmlElement rootNode = xmlDoc.CreateElement("Footer");
			xmlDoc.AppendChild(rootNode);

			XmlElement datablocksNode = xmlDoc.CreateElement("DataBlocks");
			rootNode.AppendChild(datablocksNode);

			for(int i=0; i < footerData.Length; i++)
			{
				//footer may end without no of data blocks
				if (footerData[i].BlockName == null)
				{
					// The first entry with a null BlockName ends the list, and any filled entries
					// after it are ignored.
					break;
				}
				// BlockName becomes the element name, so it must be a valid XML name or
				// CreateElement throws.
				XmlElement dataBlockElement = xmlDoc.CreateElement(footerData[i].BlockName);
				dataBlockElement.SetAttributeNode(xmlDoc.CreateAttribute("StartPos"));
				// SetAttribute replaces the value of the empty attribute just added, so each block
				// carries exactly one StartPos and one Length.
				dataBlockElement.SetAttribute("StartPos", footerData[i].StartPosition.ToString());
				dataBlockElement.SetAttributeNode(xmlDoc.CreateAttribute("Length"));
				dataBlockElement.SetAttribute("Length", footerData[i].Length.ToString());
				datablocksNode.AppendChild(dataBlockElement);
			}

			// An empty array, or a null first name, still yields <Footer><DataBlocks /></Footer>.
			return xmlDoc.OuterXml;
		}
	}
}
