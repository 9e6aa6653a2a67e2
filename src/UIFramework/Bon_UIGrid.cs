/// <summary>
/// The project's grid component; the layout is NGUI's UIGrid.
/// </summary>
public class Bon_UIGrid : UIGrid
{
}
