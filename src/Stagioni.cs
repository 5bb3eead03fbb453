/// <summary>
/// The four seasons; the names are the saved season keys and the resource folders.
/// </summary>
public enum Stagioni
{
    Winter, Spring, Summer, Autumn
}
