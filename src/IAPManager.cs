/*
 * Holds the in-app purchase product ID constants, a singleton reference and a static
 * initialization flag, and exposes buy, connect and restore entry points for UI buttons. Each of
 * those methods has an empty body, so a call changes no state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by every instance. It starts false, and isInited is the read-only
    /// public view of it.
    /// </summary>
    static bool IsInitialized = false;

    public Text statusText;

    public const string NO_AD_ITEM = "iap_remove_ads";
    public const string TEST_ITEM = "android_test";

    public static IAPManager instance;

    string lastTransactionProductId = String.Empty;

    static bool ListenersAdded = false;

    void Awake()
    {
        // Set in Awake; if several instances wake, the last one wins.
        instance = this;
    }

	// Use this for initialization
	void Start () {
    }


    public void BuyIOS()
    {
    }	

    public void BuyIOS2()
    {
    }

	public void BuyNoAds()
	{
    }

	public void BuyTest()
	{
    }

    public void Connect()
    {
    }

    public void Restore()
    {
    }

    void BuyItem(string itemID)
    {
    }

    private void BuyAndroid(string itemID)
    {
    }

    private void BuyIOS(string itemID)
    {
    }


    private void consume(string SKU)
    {
    }

    public static bool isInited
    {
        get { return IsInitialized; }
    }

    static void UseItemIOS(string productIdentifier)
    {
    }
}
