/// <summary>
/// A prize of the data files: gold (MoneyPrimary) and diamonds (MoneySecondary).
/// </summary>
public class Prize : CEntity
{
	public int MoneyPrimary;
	public int MoneySecondary;
}
