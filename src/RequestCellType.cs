// Row kinds of the crew invitation tables, as sent in cell_type (0 is the header).
public enum RequestCellType
{
	ReqCellTypePlayer = 1,
	ReqCellTypeCartel = 3
}
