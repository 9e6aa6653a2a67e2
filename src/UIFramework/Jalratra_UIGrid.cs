/// <summary>
/// Older name of Bon_UIGrid, kept for objects that still carry this component.
/// </summary>
public class Jalratra_UIGrid : Bon_UIGrid
{
}
