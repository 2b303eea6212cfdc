/*
 * Static helpers: argument checks that throw, a log writer that prints to standard error, and
 * two-decimal rounding.
 */
using System;
using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace MideVio.Neo.SharedLibrary
{
	public class Common
	{
		/// <summary>
		/// Returns quietly for any non-null value. For null it throws ArgumentNullException, with a
		/// message naming both the method and the parameter.
		/// </summary>
		public static void IsMethodParameterNull(string methodName, string parameterName, object parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException(parameterName, "The parameter " + parameterName + " of " + methodName + " is null.");
		}

		public static void IsMethodParameterCorrectType(string methodName, string parameterName, object parameter, Type expectedType)
		{
			// IsInstanceOfType is false for null, so a null argument fails here with
			// ArgumentException. Run IsMethodParameterNull first to get ArgumentNullException
			// instead.
			if (!expectedType.IsInstanceOfType(parameter))
				throw new ArgumentException("The parameter " + parameterName + " of " + methodName + " is not a " + expectedType.Name + ".", parameterName);
		}

		/// <summary>
		/// Writes one line to standard error: category, severity, title and message.
		/// </summary>
		public static void WriteLog(InstanceContextInfo contextInfo, string message, string category, int priority, int eventId, Severity severity, string title, IDictionary properties)
		{
			Console.Error.WriteLine(category + " " + severity + " " + title + ": " + message);
		}

		/// <summary>
		/// Rounds to two decimals.
		/// </summary>
		public static double RoundDoubleValue(double value)
		{
			// Math.Round rounds ties to even by default, so 0.125 becomes 0.12 while 0.375 becomes
			// 0.38.
			return Math.Round(value, 2);
		}
	}
}
