/// <summary>
/// The four car upgrades, in the order GestoreUpgrade.RecuperaUpGrade maps 0..3; the names go into the saved keys.
/// </summary>
public enum TipoUpgrade
{
    tires, motor, suspensions, fuel
}
