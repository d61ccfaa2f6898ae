/// <summary>
/// Three values: None is 0 and so the default, Left 1, Right 2.
/// </summary>
public enum NextPage
{
    None,
    Left,
    Right
}
