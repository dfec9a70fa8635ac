using System;

namespace Common
{
    /// <summary>
    /// Marks a class as a base whose subclasses ClassFactory registers. It has no runtime behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassFactoryAttribute : Attribute
    {
        public ClassFactoryAttribute(Type baseType)
        {
        }
    }
}
