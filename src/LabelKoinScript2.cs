/// <summary>
/// The koin label of the xóc đĩa mini game (prefab LabelKoin2); it shows and moves like the table's
/// koin labels.
/// </summary>
public class LabelKoinScript2 : LabelKoinScript
{
}
