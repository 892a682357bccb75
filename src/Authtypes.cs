/// <summary>
/// Login kinds passed to Authenticate; Silent is the only one.
/// </summary>
public enum Authtypes
{
    Silent
}
