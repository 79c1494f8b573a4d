/// <summary>
/// Declares an empty plain class with no members or behavior.
/// </summary>
public class BuildPlayerCustom {
}
