/// <summary>
/// Two values with no explicit numbers: MENU_SLIDE_LEFT 0, MENU_SLIDE_RIGHT 1.
/// </summary>
public enum MenuSlideDirection
{
    MENU_SLIDE_LEFT,
    MENU_SLIDE_RIGHT
}
