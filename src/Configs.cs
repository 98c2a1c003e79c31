/// <summary>
/// The product codes as the shop's configuration names them; they equal MoneyType's and
/// InGameProduct.Type's codes.
/// </summary>
public class Configs
{
	public enum MoneyType
	{
		E_MoneyType__Gold = 0,
		E_MoneyType__Gems = 1
	}

	public enum InGameProductType
	{
		E_InGameProductType__Ball_Skin = 1,
		E_InGameProductType__Card = 2,
		E_InGameProductType__Gold = 3
	}
}
