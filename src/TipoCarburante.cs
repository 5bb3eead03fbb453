/// <summary>
/// The car's tank: the normal one or the larger super one.
/// </summary>
public enum TipoCarburante
{
    normale, super
}
