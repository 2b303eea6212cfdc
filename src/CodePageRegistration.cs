using System.Runtime.CompilerServices;
using System.Text;

namespace MideVio.Neo.ModelDataBuilderXML
{
	/// <summary>
	/// Makes windows-1254, the code page of every document this library writes, known to
	/// Encoding.GetEncoding when the assembly loads.
	/// </summary>
	internal static class CodePageRegistration
	{
		[ModuleInitializer]
		internal static void Register()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}
	}
}
