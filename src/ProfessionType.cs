// The player's profession; 0 means none (TableViewCell_StorageCommodity).
public enum ProfessionType
{
	ProfessionTypeProducer = 1,
	ProfessionTypeTrader = 2
}
