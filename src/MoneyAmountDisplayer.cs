/// <summary>
/// An amount of money won or given, with its icon.
/// </summary>
public class MoneyAmountDisplayer : MoneyTypeDisplayer
{
}
