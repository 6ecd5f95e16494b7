/*
 * Declares a marker attribute that can be placed on almost any kind of member, with the AllMembers
 * and Conditional option fields. The Xamarin linker recognizes attributes by this name and keeps
 * the code they mark.
 */
using System;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 1591
namespace  Core.Droid.RefitInternalGenerated
{
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	[ExcludeFromCodeCoverage]
	internal sealed class PreserveAttribute : System.Attribute {	        
        // Fields
		public bool AllMembers;

		public bool Conditional;
	}
}
#pragma warning restore 1591
