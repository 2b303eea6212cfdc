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
	/// <summary>
	/// Serialises MaterialRequirement objects into a MaterialReqs document for the planner and
	/// validates it against the configured schema.
	/// </summary>
	public class MaterialRequirementConverter
	{
		/// <summary>
		/// Reflects only the last ConvertToXml call. The XML is returned even when validation
		/// fails.
		/// </summary>
		public bool IsValidXml
		{
			get { return isValidXml; }
		}
		private bool isValidXml = false;
		private InstanceContextInfo processorContextInfo = null;

		public MaterialRequirementConverter(InstanceContextInfo processorContextInfo)
		{
			this.processorContextInfo = processorContextInfo;
		}

		public string ConvertToXml(MaterialRequirement[] materialRequirementData)
		{	
			NumberFormatInfo customNumbers = NumberFormatInfo.InvariantInfo;

			MemoryStream memStream		= null;
			XmlTextWriter xmlTextWriter = null;
			string xmlData				= null;

			string materialRequirementNamespace = ProcessorConfigurationView.GetNamespaceData("MaterialRequirements").Schema;
			string materialRequirementSchemaUri = ProcessorConfigurationView.GetProcessorSettings().SchemaUri;
			string companyCode					= ProcessorConfigurationView.GetProcessorSettings().CompanyInfo.CompanyCode;
		
			try
			{
				memStream = new MemoryStream();
				xmlTextWriter = new XmlTextWriter(memStream, System.Text.Encoding.GetEncoding("windows-1254"));

				xmlTextWriter.WriteStartDocument();
				xmlTextWriter.Formatting = Formatting.Indented;
				xmlTextWriter.Indentation = 0;
		
				xmlTextWriter.WriteStartElement("MaterialReqs", materialRequirementNamespace);

				// Null or empty input yields an empty MaterialReqs root.
				if (materialRequirementData != null && materialRequirementData.Length > 0)
				{
					foreach (MaterialRequirement materialRequirement in materialRequirementData)
					{						
						xmlTextWriter.WriteStartElement("MaterialReq");
					
						xmlTextWriter.WriteAttributeString("MaterialId", materialRequirement.MaterialId);
						// Invariant formatting keeps a period as the decimal separator.
						xmlTextWriter.WriteAttributeString("Quantity", Common.RoundDoubleValue(materialRequirement.Quantity).ToString(NumberFormatInfo.InvariantInfo));
						
						// Japanese Date Format. Yil-Ay-Gun
						if (!materialRequirement.RequiredDate.Equals(DateTime.MinValue))
						{
							// DateTime.MinValue marks an unset date, and then the attribute is
							// omitted. Inserting "T" at index 10 turns "2005-05-2014:30:00" into
							// "2005-05-20T14:30:00".
							string reqDate = materialRequirement.RequiredDate.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);// japanese format because it has timestamp value in xml
							reqDate = reqDate.Insert(10, "T");
							xmlTextWriter.WriteAttributeString("ReqDate", reqDate);
						}
						// Japanese Date Format. Yil-Ay-Gun
						if (!materialRequirement.RequiredOrderDate.Equals(DateTime.MinValue))
						{
							// Same unset rule and format as ReqDate.
							string reqOrderDate = materialRequirement.RequiredOrderDate.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);// japanese format because it has timestamp value in xml
							reqOrderDate = reqOrderDate .Insert(10, "T");
							xmlTextWriter.WriteAttributeString("ReqOrderDate", reqOrderDate);
						}

						// Japanese Date Format. Yil-Ay-Gun
						if (!materialRequirement.RequiredSupplierShipmentDate.Equals(DateTime.MinValue))
						{
							// Same unset rule and format as ReqDate.
							string reqSupplierShipDate = materialRequirement.RequiredSupplierShipmentDate.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);// japanese format because it has timestamp value in xml
							reqSupplierShipDate = reqSupplierShipDate.Insert(10, "T");
							xmlTextWriter.WriteAttributeString("ReqSupplierShipDate", reqSupplierShipDate);
						}

						// Null SupplierId or PurchaseOrderId omits the attribute. Attribute names
						// here use the "ID" spelling and must match the schema.
						if (materialRequirement.SupplierId != null)
							xmlTextWriter.WriteAttributeString("SupplierID", materialRequirement.SupplierId);

						if (materialRequirement.PurchaseOrderId != null)
							xmlTextWriter.WriteAttributeString("PurchaseOrderID", materialRequirement.PurchaseOrderId.ToString());

						// A null CustomerId omits CustomerID. The company's own code is sent as an
						// empty attribute.
						if (materialRequirement.CustomerId != null) 
						{
							// Eğer internal demand'lar gonderilmezse stok problemine vs. dönüsüyor
							// bir firma icindeki stok yerine yine ayni firma içindeki stok yerine tranfer edilmesinin callout'u zorlamasinin algoritmanin alanina girmek icindeyim simdilik demekti.
							// eger gönderirsen callout'u zorlar. Plana o malin transferi girer. Sonra da onu kullan deyip diger customer order'larda 
							// sevkiyat tarihi düzgün olmadıgı icin...
							// Çözüm sevkiyat tarihlerini dunyanın dönmesiyle ve zorlarla bir sekilde gelecege cekmek veya eger malzeme daha önceki aralarla 
							// baska ordere atanmış ise boş olan yerin callout'unu arttırmak(transfer orderdan da mal gelince fazla işe yaramadı çözüm) oldu....	
							// En son planner ile yapılan anlasmaya gore firma icinde bir ToolingNo do not produce flag'ı eklenmesine karar verildi.
							// Onun icin simdilik bunu escape ediyorum...
							if(materialRequirement.CustomerId.Equals(companyCode))
								xmlTextWriter.WriteAttributeString("CustomerID", "");
							else
								xmlTextWriter.WriteAttributeString("CustomerID", materialRequirement.CustomerId.ToString());
						}

						if (materialRequirement.CustomerOrderID != null)
							xmlTextWriter.WriteAttributeString("CustomerOrderID", materialRequirement.CustomerOrderID.ToString());
						

						xmlTextWriter.WriteEndElement();
					}
				}

				xmlTextWriter.WriteEndElement();
				xmlTextWriter.Flush();
		
				XmlValidator myXmlValidator	= new XmlValidator(memStream, materialRequirementNamespace, (materialRequirementSchemaUri + materialRequirementNamespace));
				myXmlValidator.ProcessorContextInfo = processorContextInfo;
				myXmlValidator.Validate();
				if(myXmlValidator.ErrorCount > 0)
				{
					myXmlValidator.LogValidationErrors();
					isValidXml = false;					
				}
				else
					isValidXml = true;

				// ToArray copies the whole buffer, so decoding after validation returns the
				// complete document.
				xmlData		= System.Text.Encoding.GetEncoding("windows-1254").GetString(memStream.ToArray());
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

		/// <summary>
		/// Twenty rows with random non-negative quantities, supplier ids cycling "0" to "9" and
		/// purchase order ids in steps of ten. No customer is set.
		/// </summary>
		public MaterialRequirement[] CreateTestData () 
		{
			int rowCount = 20;
			MaterialRequirement[] materialRequirements = new MaterialRequirement[rowCount];
			
			Random random = new Random();
			for (int i=0; i < rowCount ; i++)
			{
				materialRequirements[i] = new MaterialRequirement();
				materialRequirements[i].MaterialId = "Material_" + i;
				materialRequirements[i].Quantity   = random.Next();
				materialRequirements[i].RequiredDate =DateTime.Now;
				materialRequirements[i].RequiredOrderDate = DateTime.Now.AddDays(10);
				materialRequirements[i].SupplierId = Convert.ToString((i % 10 ));
				materialRequirements[i].PurchaseOrderId	= Convert.ToString(i * 10);
			}
			return materialRequirements;
		}
	}
}
