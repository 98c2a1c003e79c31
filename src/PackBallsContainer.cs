using System.Collections.Generic;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ball a pack gives (or offers to choose among the balls), with its description.
/// </summary>
public class PackBallsContainer : MonoBehaviour
{
	public Image ImgBall;
	public Text TxtDesc;

	public CBall SelectedBall { get; private set; }

	public void Clear()
	{
		SelectedBall = null;
		ImgBall.sprite = null;
		TxtDesc.text = string.Empty;
	}

	public void Init(List<InGameProduct> balls, InGameProduct selected, string locKey)
	{
		Init(balls, selected != null ? LocalDB.Get<CBall>(selected.ProductKey) : null, locKey);
	}

	public void Init(List<InGameProduct> balls, CBall selected, string locKey)
	{
		SelectedBall = selected;
		ImgBall.sprite = selected != null ? selected.Sprite : null;
		TxtDesc.text = locKey != null ? Localise.Get(locKey) : string.Empty;
	}
}
