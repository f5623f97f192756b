/// <summary>
/// The player's currencies: gems (Premium), energy, emblem coins and stone.
/// </summary>
public enum CurrencyID
{
	Premium,
	Energy,
	Emblems,
	Stone,
}
