using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of the pack displayers: the pack's store product (ProductID), its price, and the
/// product button, whose click raises SignalOnBuyProduct with the product.
/// </summary>
public class BaseProductDisplayer : MonoBehaviour
{
	public Button BtnProduct;
	public TextMeshProUGUI TxtProductPrice;

	public event SignalOnBuyProductHandler SignalOnBuyProduct;

	public string ProductID { get; set; }

	public virtual void Awake()
	{
	}

	public virtual void OnDestroy()
	{
		SignalOnBuyProduct = null;
		BtnProduct.onClick.RemoveAllListeners();
	}

	public virtual void Clear()
	{
		ProductID = null;
		TxtProductPrice.text = string.Empty;
	}

	public void Init(PackProduct product, PackProductIAP iap, string localisedPrice)
	{
		ProductID = iap.ProductID;
		TxtProductPrice.text = localisedPrice ?? string.Empty;
		BtnProduct.onClick.RemoveAllListeners();
		BtnProduct.onClick.AddListener(_onClick);
		gameObject.SetActive(true);
	}

	protected virtual void _onClick()
	{
		if (SignalOnBuyProduct != null)
		{
			SignalOnBuyProduct(ProductID);
		}
	}

	public delegate void SignalOnBuyProductHandler(string productID);
}
