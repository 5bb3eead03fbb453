/// <summary>
/// What the pending garage purchase is: a car or a season.
/// </summary>
public enum TipoVenditaAutoStagioni
{
    Auto, Stagioni
}
