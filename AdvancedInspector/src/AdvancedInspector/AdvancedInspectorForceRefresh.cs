namespace AdvancedInspector
{
    /// <summary>
    /// Handler of AdvancedInspectorAttribute.OnForceRefresh; rebuild asks for the inspector to be built anew.
    /// </summary>
    public delegate void AdvancedInspectorForceRefresh(bool rebuild);
}
