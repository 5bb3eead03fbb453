/// <summary>
/// Which way a pedal drives the car.
/// </summary>
public enum TipoPedale
{
    avanti, retromarcia
}
