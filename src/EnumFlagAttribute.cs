/*
 * Unity property attribute that carries an optional EnumName string set by its constructor.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public string EnumName;

    public EnumFlagAttribute() { }

    public EnumFlagAttribute(string name)
    {
        EnumName = name;
    }
}
