using System;
using System.Globalization;
using System.IO;
using System.Text;
using MideVio.Neo.SharedLibrary;
using Xunit;

// Console.Error and the current culture are process-wide; tests that set them must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MideVio.Neo.ModelDataBuilderXML.Tests
{
	/// <summary>
	/// Does what the host does: opens a data file, hands streams in, and reads the log.
	/// </summary>
	internal static class Host
	{
		public static readonly string SampleFile = Path.Combine(AppContext.BaseDirectory, "ModelData.dat");

		public static ModelDataBuilder Open(string file)
		{
			ModelDataBuilder builder = Builder();
			builder.DataSourceName = file;
			builder.InitiateDataSource();
			return builder;
		}

		public static ModelDataBuilder Builder()
		{
			ModelDataBuilder builder = new ModelDataBuilder();
			builder.ProcessorContextInfo = new InstanceContextInfo();
			return builder;
		}

		public static Stream Xml(string xml)
		{
			return new MemoryStream(Encoding.UTF8.GetBytes(xml));
		}

		public static string Text(object stream)
		{
			return Encoding.GetEncoding("windows-1254").GetString(((MemoryStream)stream).ToArray());
		}

		/// <summary>
		/// A copy of the sample file with the first occurrence of oldText replaced.
		/// </summary>
		public static string SampleCopy(string oldText, string newText)
		{
			string text = File.ReadAllText(SampleFile, Encoding.Latin1);
			int index = text.IndexOf(oldText);
			string file = Path.GetTempFileName();
			File.WriteAllText(file, text.Substring(0, index) + newText + text.Substring(index + oldText.Length), Encoding.Latin1);
			return file;
		}

		public static string CaptureLog(Action action)
		{
			TextWriter error = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				action();
			}
			finally
			{
				Console.SetError(error);
			}
			return log.ToString();
		}

		public static void InCulture(string name, Action action)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo(name);
			try
			{
				action();
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
