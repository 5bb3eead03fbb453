/// <summary>
/// What a pickup gives: a fuel refill or coins.
/// </summary>
public enum TipoPickUp
{
    benzina, moneta
}
