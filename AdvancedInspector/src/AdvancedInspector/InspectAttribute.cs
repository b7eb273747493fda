using System;

namespace AdvancedInspector
{
    /// <summary>
    /// Shows a member in the Advanced Inspector; it has no effect outside the editor.
    /// </summary>
    public class InspectAttribute : Attribute
    {
    }
}
