namespace Selravo.ParameterInterface.GUI.Controls
{
    /// <summary>
    /// A delegate, through which this control can tell the world about
    /// the value it has been set to by the user.
    /// </summary>
    public delegate void ValueSet(ParameterEditControl sender, string valueText);
}
