/// <summary>
/// Two values with no explicit numbers: Left 0, which is the default, and Right 1.
/// </summary>
public enum POSIDISTANCE
{
    Left,
    Right
}
