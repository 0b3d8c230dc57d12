/*
 * Holds error message texts for reflection code, nested under Errors: four are constants, and the
 * last two are static fields meant as format strings.
 */
using System;

namespace SysLib.Reflection {
	// ---------------------------------------------------------
	public sealed class ReflectionConsts {
		//================================================================
		public sealed class Errors {
			//---------------------------------------
			public const string InitBadName = "Name must be a valid string.";
			public const string InitBadIndex = "The index parameter must be greater or equal to zero.";
			public const string InvalidOpGetName = "This instance was initialized by index.";
			public const string InvalidOpGetIndex = "This instance was initialized by name.";
			//---------------------------------------
			public static string NotExpectedType = "Type '{0}' is not expected.";
			public static string NoSuchMethod = "Failed to query type '{0}' for method '{1}'.";
		}
	}
}
