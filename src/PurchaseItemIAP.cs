/*
 * Drives a popup for one store product. Start looks the product up and hides the open button if it
 * is already bought. OpenPurchase shows the product's icon and price, and PuchaseItem starts the
 * store purchase. IAPManager's success or failure events then close the purchase panel and show
 * the result panel with a message.
 */
using SIS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseItemIAP : MonoBehaviour
{

	public string productId;
	public GameObject btnOpenPurchase;
	public GameObject pnlOverlay;
	public GameObject pnlPurchase;
	public GameObject pnlPurchaseResult;
	public Image imgIcon;
	public Text txtPrice;

	public Text txtMsg;


	IAPObject obj;

	void Start()
	{
		obj = IAPManager.GetIAPObject(productId);
		if (DBManager.isPurchased(productId))
		{
			btnOpenPurchase.SetActive(false);
		}
		else
		{
			btnOpenPurchase.SetActive(true);
		}
	}

	void OnEnable()
	{
		// OnEnable runs before Start, so on the first enable this check sees the button as the
		// scene left it. Later enables see the state set by Start.
		if (!btnOpenPurchase.activeSelf)
		{
			return;
		}
		IAPManager.purchaseSucceededEvent += PurchaseSuccessful;
		IAPManager.purchaseFailedEvent += PurchaseFailed;
	}

	void OnDisable()
	{
		IAPManager.purchaseSucceededEvent -= PurchaseSuccessful;
		IAPManager.purchaseFailedEvent -= PurchaseFailed;
	}



	void PurchaseSuccessful(string productId)
	{
		// Every listener hears every product's success, so only a matching id updates this popup.
		// PurchaseFailed carries no id and reacts to any failure.
		if (productId.Equals(this.productId))
		{
			pnlPurchase.SetActive(false);
			btnOpenPurchase.SetActive(false);
			pnlPurchaseResult.SetActive(true);
			// An empty description keeps whatever text txtMsg already has.
			if (obj.description != string.Empty)
                txtMsg.text = obj.description;
		}
	}
	void PurchaseFailed(string error)
	{
		pnlPurchase.SetActive(false);
		pnlPurchaseResult.SetActive(true);
		txtMsg.text = error;

	}

	public void ReloadScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void PuchaseItem()
	{
		IAPManager.PurchaseProduct(productId);
	}

	public void OpenPurchase()
	{
		pnlOverlay.SetActive(true);
		pnlPurchase.SetActive(true);
		imgIcon.sprite = obj.icon;
		txtPrice.text = obj.realPrice;
	}
}
