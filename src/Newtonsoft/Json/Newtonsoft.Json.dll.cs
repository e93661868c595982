/*
 * Declares the Json.NET option enums for output formatting, constructor selection and
 * default-value handling.
 */
using System;

namespace Newtonsoft.Json
{
	public enum Formatting
	{
		None,
		Indented
	}

	public enum ConstructorHandling
	{
		Default,
		AllowNonPublicDefaultConstructor
	}

	[Flags]
	public enum DefaultValueHandling
	{
		Include,
		Ignore,
		Populate,
		IgnoreAndPopulate
	}
}
