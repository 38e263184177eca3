// Values compared with reply text.
public class GENERAL_CONSTANTS
{
	public const string kNumNeg1 = "-1";
	public const string kNUll = "null";
}
