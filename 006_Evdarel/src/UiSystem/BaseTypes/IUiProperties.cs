namespace Evdarel.UiSystem.BaseTypes
{
    /// <summary>
    /// Marker for the data a panel receives when it is shown.
    /// </summary>
    public interface IUiProperties
    {
    }
}
