/*
 * Declares two empty attributes allowed only on properties; since they carry no data, code can
 * only test whether a property has them.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DataDynamics.ActiveReports.Chart
{
	[AttributeUsage(AttributeTargets.Property)]
	[SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes")]
	internal sealed class PropertyMarkerAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	[SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes")]
	internal sealed class PropertyTagAttribute : Attribute
	{
	}
}
