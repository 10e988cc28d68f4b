/*
 * Sells the shop's real-money packs. Each Buy*Pack asks the store's billing for that pack's product (the
 * product ids are the pack names ShopManager uses); a paid purchase adds the pack's money, golden records
 * and diamonds to the player's, an unpaid one grants nothing and says that the purchase failed. What each
 * pack holds is set on this component, as the shop's packs show it. Instance gives the scene's copy, or
 * makes one when the scene has none; it survives scene loads.
 */
using System;
using Billing;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    [Serializable]
    public class PackContent
    {
        public int money;
        public int goldenRecords;
        public int diamonds;
    }

    private static IAPManager internalInstance;

    [SerializeField] private PackContent starterPack = new PackContent();
    [SerializeField] private PackContent smallPack = new PackContent();
    [SerializeField] private PackContent mediumPack = new PackContent();
    [SerializeField] private PackContent largePack = new PackContent();
    [SerializeField] private PackContent hugePack = new PackContent();

    private const string STARTER_PACK = "starterPack";
    private const string SMALL_PACK = "smallPack";
    private const string MEDIUM_PACK = "mediumPack";
    private const string LARGE_PACK = "bigPack";
    private const string HUGE_PACK = "hugePack";

    public static IAPManager Instance
    {
        get
        {
            if (internalInstance == null)
            {
                internalInstance = new GameObject("IAPManager").AddComponent<IAPManager>();
            }

            return internalInstance;
        }
    }

    private void Awake()
    {
        if (internalInstance == null)
        {
            internalInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void BuyStarterPack()
    {
        BuyPack(STARTER_PACK, starterPack);
    }

    public void BuySmallPack()
    {
        BuyPack(SMALL_PACK, smallPack);
    }

    public void BuyMediumPack()
    {
        BuyPack(MEDIUM_PACK, mediumPack);
    }

    public void BuyLargePack()
    {
        BuyPack(LARGE_PACK, largePack);
    }

    public void BuyHugePack()
    {
        BuyPack(HUGE_PACK, hugePack);
    }

    private void BuyPack(string productId, PackContent content)
    {
        BillingService.Purchase(productId, paid =>
        {
            if (paid)
            {
                MoneyManager.AddMoney(content.money);
                MoneyManager.AddGoldenRecord(content.goldenRecords);
                MoneyManager.AddDiamonds(content.diamonds);
                Debug.Log("Purchase of " + productId + " succeeded");
            }
            else
            {
                Debug.Log("Purchase of " + productId + " failed");
            }
        });
    }
}
