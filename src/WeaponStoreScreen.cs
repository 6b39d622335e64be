/// <summary>
/// Declares no members, so it has only what UFEScreen gives it.
/// </summary>
public class WeaponStoreScreen : UFEScreen
{
}
