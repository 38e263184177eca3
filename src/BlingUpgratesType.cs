// The four kinds of bling upgrade.
public enum BlingUpgratesType
{
	BlingUpgratesTypeWatches,
	BlingUpgratesTypeCars,
	BlingUpgratesTypeHouses,
	BlingUpgratesTypeBusinesses
}
