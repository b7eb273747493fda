// Stands in for the NotNull attribute of the inspector tools.
using System;

/// <summary>
/// Marks a serialized field that must be set; nothing more.
/// </summary>
public class NotNullAttribute : Attribute
{
}
