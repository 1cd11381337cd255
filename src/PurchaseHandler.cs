/*
 * Wraps an Sdkbox IAP component found in the scene. The public request methods forward to it, and
 * the on* callbacks receive its results. A completed purchase or restore saves a remove_ads flag
 * in PlayerPrefs and hides every RemoveAdsButton object. For products other than
 * RemoveAdProductId, it also raises ItemPurchasedSuccessFully or ItemRestoredSuccessFully with the
 * product name and id. Start reapplies the saved flag so the buttons stay hidden across sessions.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Sdkbox;

public class PurchaseHandler : MonoBehaviour
{
    public Text messageText;
    /// <summary>
    /// Found once in Start. Every request method does nothing while it is null, so calls made
    /// before Start, or in a scene without an IAP component, are dropped.
    /// </summary>
    IAP _iap;
    string mLogBuffer;
    const int MAX_LOG_LINE = 5;
    public string RemoveAdProductId;
    public GameObject[] RemoveAdsButton;
    /// <summary>
    /// Listeners receive (product name, product id). It is raised only from onSuccess, and only for
    /// ids other than RemoveAdProductId.
    /// </summary>
    public static Action<string, string> ItemPurchasedSuccessFully;
	public static Action<string, string> ItemRestoredSuccessFully;


	//  Unity functions 
	[Header("******For IAP Logs******")]
    public bool ActiveDebugLogs;
    void Start()
    {
        _iap = GameObject.FindObjectOfType<IAP>();
        // GetInt returns 0 for a key that was never written, so a fresh install keeps the buttons
        // visible.
        if(PlayerPrefs.GetInt("remove_ads") == 1)
        {
            RemoveAdBtn(false);
        }
    }
    // -----------------------------------
    //  IAP Interface functions 
    // -----------------------------------
    public void getProducts()
    {
        if (null != _iap)
        {
            _iap.getProducts();
        }
    }
    public void Purchase(string item)
    {
        if (null != _iap)
        {
            _iap.purchase(item);
        }
    }
    public void Refresh()
    {
        if (null != _iap)
        {
            _iap.refresh();
        }
    }
    public void Restore()
    {
        if (null != _iap)
        {
            _iap.restore();
        }
    }

    // -----------------------------------
    //  IAP Callback functions 
    // -----------------------------------
    public void onInitialized(bool status)
    {
        if(ActiveDebugLogs)
            Debug.Log("IAP initialized status : " + status);
    }
    public void onSuccess(Product product)
    {
        if(ActiveDebugLogs)
            Debug.Log("Item puchased successfully : " + product.id);
        if(product.id == RemoveAdProductId)
        {
            PlayerPrefs.SetInt("remove_ads", 1);
            RemoveAdBtn(false);
        }
        else
        {
            // This branch also writes remove_ads and hides the buttons. It then invokes the action
            // only if something has subscribed to it.
            PlayerPrefs.SetInt("remove_ads", 1);
            RemoveAdBtn(false);
            if (ItemPurchasedSuccessFully != null)
            {
                ItemPurchasedSuccessFully(product.name, product.id);
            }

        }
    }
    public void onFailure(Product product, string message)
    {
        if(ActiveDebugLogs)
            Debug.Log("Failed to purchase item : " + product.id);
    }
    public void onCanceled(Product product)
    {
        if(ActiveDebugLogs)
            Debug.Log("Item Canceled : " + product.id);
    }

	public void onRestored(Product product)
    {
        if(ActiveDebugLogs)
            Debug.Log("Item restored successfully : " + product.id);
        if (product.id == RemoveAdProductId)
        {
            PlayerPrefs.SetInt("remove_ads", 1);
            RemoveAdBtn(false);
        }
        else
        {
            PlayerPrefs.SetInt("remove_ads", 1);
            RemoveAdBtn(false);
            if (ItemRestoredSuccessFully != null)
            {
                ItemRestoredSuccessFully(product.name, product.id);
            }

        }
    }
    public void onProductRequestSuccess(Product[] products)
    {
        foreach (Product p in products)
        {
            if(ActiveDebugLogs)
                Debug.Log("Product : " + p.name + " " + p.id);
        }
    }
    public void onProductRequestFailure(string message)
    {
        if(ActiveDebugLogs)
            Debug.Log("Product request failed with message : " + message);
    }
    public void onRestoreComplete(string message)
    {
        if(ActiveDebugLogs)
            Debug.Log("Retore completed : " + message);
    }

    void RemoveAdBtn(bool isActive)
    {
        Debug.Log("Remove Ad button deactive");
        // Every entry in the inspector-assigned array must be non-null, since each one is
        // dereferenced.
        for(int i = 0;i < RemoveAdsButton.Length; i++)
        {
            RemoveAdsButton[i].SetActive(isActive);
        }
    }

}
