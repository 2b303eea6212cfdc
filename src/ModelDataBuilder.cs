/*
 * Reads one data file that holds several XML blocks and turns each block into model objects.
 * InitiateDataSource opens the file named by DataSourceName, checks the NEOSIGN marker at both
 * ends, and parses an XML footer near the end into a table of block names, start offsets and
 * lengths. GetData reads one block's bytes into a MemoryStream, validates it against that block's
 * configured schema and sets IsDataValid. Each Create method checks that its data argument is a
 * Stream and passes it to a new builder of the matching kind. DataSourceName and
 * ProcessorContextInfo must be set first, and InitiateDataSource must run before GetData.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;
using MideVio.Neo.ModelData;
using Common = MideVio.Neo.SharedLibrary.Common;


namespace MideVio.Neo.ModelDataBuilderXML
{
	public class ModelDataBuilder : IModelDataBuilder
	{
		/// <summary>
		/// Used for logging and handed to the validator; the getter throws while this is null, so
		/// it must be assigned before InitiateDataSource or GetData runs.
		/// </summary>
		private InstanceContextInfo processorContextInfo = null;
        

		/// <summary>
		/// Result of the most recent GetData call; it is false until one has run and is overwritten
		/// by each call.
		/// </summary>
		private bool isDataValid = false;
		/// <summary>
		/// Filled by CreateFooterData with one entry per child of the footer's DataBlocks element;
		/// it is null until InitiateDataSource succeeds.
		/// </summary>
		private DataBlockElement[] dataBlockElements = null;
		/// <summary>
		/// Held as object; only its ToString() result is used, as the path of the data file.
		/// </summary>
		private object dataSourceName = null;

		public DataBlockElement[] GetDataBlockElements()
		{
			return dataBlockElements;
		}

		public object DataSourceName
		{
			get
			{
				if(dataSourceName == null)
					throw new ApplicationException(StringResources.NeoModelDataBuilderXML_ModelDataBuilder_DataSourceNameNotSet);
				return dataSourceName;
			}
			set
			{
				dataSourceName = value;
			}
		}

		public bool IsDataValid
		{
			get
			{
				return isDataValid;
			}
		}


		public MideVio.Neo.SharedLibrary.InstanceContextInfo ProcessorContextInfo
		{
			get
			{
				if(processorContextInfo == null)
					throw new NullReferenceException(StringResources.NeoModelDataBuilderXML_ModelDataBuilder_ContextInfoNotInitialized(@"ModelDataBuilderXML.ModelDataBuilder"));
				return processorContextInfo;	
			}
			set
			{
				processorContextInfo = value;
			}
		}    


		public Hashtable CreateCustomers(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateCustomers()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateCustomers()", @"data", data, typeof(Stream));

			CustomerBuilder custBuilder = new CustomerBuilder();
			Hashtable customers = custBuilder.CreateCustomers((Stream)data);

			//Eğer sekansı oluşturan firmanın customer datası ModelDataBuilder 
			//tarafından yaratılmadıysa, burada oluşturulur ve tabloya eklenir. 
			string firmaCode = ProcessorConfigurationView.GetProcessorSettings().CompanyInfo.CompanyCode;

			if(!customers.ContainsKey(firmaCode))
			{
				Customer firmaCustomer = new Customer();

				// The company code serves as both the id and the table key, so it matches the
				// ContainsKey test above.
				firmaCustomer.CustomerId = firmaCode;

				int priorityVal = ProcessorConfigurationView.GetProcessorSettings().CompanyInfo.Priority;

				// The configuration holds plain ints. A value that matches no member of
				// PriorityType stops the build with an ApplicationException naming
				// CompanyPriority, so an undefined enum value is never stored.
				if(!Enum.IsDefined(typeof(PriorityType), priorityVal))
					throw new ApplicationException(StringResources.NeoModelDataBuilderXML_ModelDataBuilder_InvalidConfigData(@"CompanyPriority"));				
				firmaCustomer.Priority = (PriorityType) priorityVal;

				int OrderFulfillmentRuleVal = ProcessorConfigurationView.GetProcessorSettings().CompanyInfo.OrderFulfillmentRule;

				if(!Enum.IsDefined(typeof(OrderFulfillmentRuleType), OrderFulfillmentRuleVal))
					throw new ApplicationException(StringResources.NeoModelDataBuilderXML_ModelDataBuilder_InvalidConfigData(@"CompanyOrderFulfillmentRule"));
				firmaCustomer.OrderFulfillmentRule = (OrderFulfillmentRuleType) OrderFulfillmentRuleVal;

				firmaCustomer.IsTraceableOrders = ProcessorConfigurationView.GetProcessorSettings().CompanyInfo.IsTraceableOrders;

				customers.Add(firmaCustomer.CustomerId, firmaCustomer);
			}
							
			return customers;
		}

		/// <summary>
		/// The same pattern holds for every Create method here. The data argument must be a
		/// non-null Stream, normally the one GetData returned, and a new builder parses it on each
		/// call.
		/// </summary>
		public Demand[] CreateDemands(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateDemands()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateDemands()", @"data", data, typeof(Stream));

			DemandBuilder demBuilder = new DemandBuilder();
			return demBuilder.CreateDemands((Stream)data);
		}

		public LocationLink[] CreateLocationLinks(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateLocationLinks()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateLocationLinks()", @"data", data, typeof(Stream));

			LocationLinkBuilder locLinkBuilder = new LocationLinkBuilder();
			return locLinkBuilder.CreateLocationLinks((Stream)data);
		}

		/// <summary>
		/// suppliers is not checked here and goes straight to MaterialBuilder along with the
		/// stream.
		/// </summary>
		public Hashtable CreateMaterials(object data, Hashtable suppliers)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateMaterials()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateMaterials()", @"data", data, typeof(Stream));

			MaterialBuilder matBuilder = new MaterialBuilder();
			return matBuilder.CreateMaterials((Stream)data, suppliers);
		}

		public Hashtable CreateOffTimeCalendars(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateOffTimeCalendars()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateOffTimeCalendars()", @"data", data, typeof(Stream));

			OffTimeCalendarBuilder offBuilder = new OffTimeCalendarBuilder();
			return offBuilder.CreateOffTimeCalendars((Stream)data);
		}

		public Hashtable CreateOperations(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateOperations()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateOperations()", @"data", data, typeof(Stream));

			OperationBuilder opBuilder = new OperationBuilder();
			return opBuilder.CreateOperations((Stream)data);
		}
	
		public Hashtable CreatePlannedProductionOrders(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreatePlannedProductionOrders()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreatePlannedProductionOrders()", @"data", data, typeof(Stream));

			PlannedProductionOrderBuilder poBuilder = new PlannedProductionOrderBuilder();
			return poBuilder.CreatePlannedProductionOrders((Stream)data);
		}

		public Hashtable CreateResources(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateResources()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateResources()", @"data", data, typeof(Stream));

			ResourceBuilder resBuilder = new ResourceBuilder();
			return resBuilder.CreateResources((Stream)data);
		}

		public Hashtable CreateRoutes(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateRoutes()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateRoutes()", @"data", data, typeof(Stream));

			RouteBuilder routeBuilder = new RouteBuilder();
			return routeBuilder.CreateRoutes((Stream)data);
		}
		
		public Hashtable CreateShifts(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateShifts()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateShifts()", @"data", data, typeof(Stream));

			ShiftBuilder shiftBuilder = new ShiftBuilder();
			return shiftBuilder.CreateShifts((Stream)data);
		}

		public Hashtable CreateSuppliers(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateSuppliers()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateSuppliers()", @"data", data, typeof(Stream));

			SupplierBuilder suppBuilder = new SupplierBuilder();
			return suppBuilder.CreateSuppliers((Stream)data);
		}

		public Hashtable CreateWorkstations(object data)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.CreateWorkstations()", @"data", data);
			Common.IsMethodParameterCorrectType(@"ModelDataBuilder.CreateWorkstations()", @"data", data, typeof(Stream));

			WorkstationBuilder wsBuilder = new WorkstationBuilder();
			return wsBuilder.CreateWorkstations((Stream)data);
		}

		/// <summary>
		/// Learns where each data block lies from the file's trailer. Counting back from the end,
		/// the trailer is a 7-byte NEOSIGN, 2 bytes, a 4-character decimal footer size, 2 bytes,
		/// and then the footer XML. Any failure is logged and then rethrown unchanged.
		/// </summary>
		public void InitiateDataSource()
		{
			try
			{
				using(FileStream fstream = new FileStream(DataSourceName.ToString(), FileMode.Open))
				{
					string buffer = ReadDataFromStream(fstream, 0, SeekOrigin.Begin, @"NEOSIGN".Length);
					if(!buffer.Equals(@"NEOSIGN"))
						throw new ApplicationException(StringResources.NeoModelDataBuilderXML_ModelDataBuilder_InvalidHeaderSignature(DataSourceName.ToString()));

					string footerBuffer = ReadDataFromStream(fstream, -(@"NEOSIGN".Length), SeekOrigin.End, @"NEOSIGN".Length);
					if(!footerBuffer.Equals(@"NEOSIGN"))
						throw new ApplicationException(StringResources.NeoModelDataBuilderXML_ModelDataBuilder_InvalidFooterSignature(DataSourceName.ToString()));

					string ignoredChars = ReadDataFromStream(fstream, @"NEOSIGN".Length+2, SeekOrigin.Begin, 2);

					// The four bytes that end two bytes before the trailing signature hold the
					// footer length as decimal text. Non-digit text makes Convert.ToInt32 throw
					// FormatException, which is logged and rethrown below.
					string footerSizeBuffer = ReadDataFromStream(fstream, -(@"NEOSIGN".Length+2+4), SeekOrigin.End, 4);
					int footerSize = Convert.ToInt32(footerSizeBuffer);

					// Example: with a file length of 1000 and size text 0150, footerSize is 150
					// and the start offset is 1000 - (7+2+4+150+2) = 835. The footer is then bytes
					// 835 to 984, and the size text sits at bytes 987 to 990.
					string footerData = ReadDataFromStream(fstream, -(@"NEOSIGN".Length+2+4+footerSize+2), SeekOrigin.End, footerSize);

					CreateFooterData(footerData);

					fstream.Close();
				}
			}
			catch( Exception exp )
			{
				// The log call reads ProcessorContextInfo, so it must already be set; the original
				// exception is then rethrown with its stack trace intact.
				Common.WriteLog(ProcessorContextInfo, StringResources.NeoModelDataBuilderXML_ModelDataBuilder_InitiateDataSourceError( exp.ToString() ), @"NeoRequestProcessorLog", 0, 0, Severity.Error, String.Empty, null);
				throw;
			}
		}	

		/// <summary>
		/// Seeks to offset from origin and decodes numberOfBytes bytes as ASCII. A negative offset
		/// with SeekOrigin.End counts back from the end of the file, which is how the trailer
		/// fields are reached.
		/// </summary>
		private string ReadDataFromStream(FileStream fstream, long offset, SeekOrigin origin, int numberOfBytes)
		{
			byte[] buffer = new byte[numberOfBytes];
		
			fstream.Seek(offset, origin);
			fstream.Read(buffer, 0, numberOfBytes);

			string returnValue = Encoding.ASCII.GetString(buffer);

			buffer = null;

			return returnValue;
		}
		
		/// <summary>
		/// The footer's root element must have a DataBlocks child. Each child element of DataBlocks
		/// names a block by its local name and gives StartPos and Length as xsd integers, which are
		/// byte offsets from the start of the file. Example: a child Shifts with StartPos 120 and
		/// Length 400 becomes a block covering bytes 120 to 519.
		/// </summary>
		private void CreateFooterData(string footerXml)
		{			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(footerXml);

			XmlElement docElement = xmlDoc.DocumentElement;
			// SelectSingleNode returns null when DataBlocks is missing, and the ChildNodes access
			// then throws NullReferenceException.
			XmlNodeList dataBlockNodeList = docElement.SelectSingleNode(@"DataBlocks").ChildNodes;

			dataBlockElements = new DataBlockElement[dataBlockNodeList.Count];

			for(int i=0; i<dataBlockNodeList.Count; i++)
			{
				dataBlockElements[i] = new DataBlockElement();

				dataBlockElements[i].BlockName = dataBlockNodeList[i].LocalName;
				dataBlockElements[i].StartPosition = XmlConvert.ToInt32(dataBlockNodeList[i].Attributes[@"StartPos"].Value);
				dataBlockElements[i].Length = XmlConvert.ToInt32(dataBlockNodeList[i].Attributes[@"Length"].Value);
			}
		}
		 
		/// <summary>
		/// The schema file name comes from the configuration entry for blockName and is appended to
		/// the configured SchemaUri to form its location. The file is reopened on each call.
		/// </summary>
		public object GetData(string blockName)
		{
			Common.IsMethodParameterNull(@"ModelDataBuilder.GetData()", @"blockName", blockName);


            string schemaFileName = ProcessorConfigurationView.GetNamespaceData(blockName).Schema;
            string schemaUri = ProcessorConfigurationView.GetProcessorSettings().SchemaUri;

			using(FileStream fstream = new FileStream(DataSourceName.ToString(), FileMode.Open))
			{
				DataBlockElement block = ModelData.Common.FindElement(dataBlockElements, blockName);

				fstream.Seek(block.StartPosition, SeekOrigin.Begin);

				byte[] data = new byte[block.Length];

				fstream.Read(data, 0, block.Length); 

				fstream.Close();

                // This one stream is validated and then returned for the Create methods to parse.
                MemoryStream xmlStream = new MemoryStream(data);
								
				//İlgili blocktaki data, validate ediliyor.
                XmlValidator validator = new XmlValidator(xmlStream, schemaFileName, schemaUri + schemaFileName);
				validator.ProcessorContextInfo = ProcessorContextInfo;
				validator.Validate();

				// Validation errors do not stop the method. They are logged, IsDataValid becomes
				// false and the stream is still returned, so callers must check IsDataValid
				// themselves.
				if(validator.ErrorCount > 0)
				{
					isDataValid = false;
					validator.LogValidationErrors();
				}
				else
					isDataValid = true;
		
				
				return xmlStream;
			}			
		}
	}
}
