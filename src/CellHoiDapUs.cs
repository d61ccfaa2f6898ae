/// <summary>
/// Q&amp;A chat line written by the player; laid out like the admin's line.
/// </summary>
public class CellHoiDapUs : CellHoidapAd
{
}
