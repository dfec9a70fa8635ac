using System;

namespace Common
{
	/// <summary>
	/// Marks a class as a base whose subclasses ClassFactory registers. It has no runtime behaviour.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ClassFactoryAttribute : Attribute
	{
		public Type BaseType;

		public ClassFactoryAttribute(Type baseType)
		{
			BaseType = baseType;
		}
	}
}
