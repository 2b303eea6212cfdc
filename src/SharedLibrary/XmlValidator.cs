using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace MideVio.Neo.SharedLibrary
{
	/// <summary>
	/// Checks an XML stream against one schema file. The stream is read from its start, and is
	/// left open and back at its start.
	/// </summary>
	public class XmlValidator
	{
		private Stream xmlStream = null;
		private string targetNamespace = null;
		private string schemaPath = null;
		private ArrayList errors = new ArrayList();

		public XmlValidator(Stream xmlStream, string targetNamespace, string schemaPath)
		{
			this.xmlStream = xmlStream;
			this.targetNamespace = targetNamespace;
			this.schemaPath = schemaPath;
		}

		public InstanceContextInfo ProcessorContextInfo { get; set; }

		public int ErrorCount
		{
			get { return errors.Count; }
		}

		/// <summary>
		/// Counts every schema error and warning; a document that is not well formed counts as
		/// one error. A root outside the target namespace gives a warning, so it counts too.
		/// </summary>
		public void Validate()
		{
			errors.Clear();

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ValidationType = ValidationType.Schema;
			settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
			settings.Schemas.Add(targetNamespace, schemaPath);
			settings.ValidationEventHandler += delegate(object sender, ValidationEventArgs args)
			{
				errors.Add(args.Message);
			};

			xmlStream.Seek(0, SeekOrigin.Begin);
			try
			{
				using (XmlReader reader = XmlReader.Create(xmlStream, settings))
				{
					while (reader.Read())
					{
					}
				}
			}
			catch (XmlException exp)
			{
				errors.Add(exp.Message);
			}
			xmlStream.Seek(0, SeekOrigin.Begin);
		}

		public void LogValidationErrors()
		{
			foreach (string error in errors)
				Common.WriteLog(ProcessorContextInfo, error, @"NeoRequestProcessorLog", 0, 0, Severity.Error, @"XmlValidator", null);
		}
	}
}
