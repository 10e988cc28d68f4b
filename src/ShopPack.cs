/*
 * Pack button in the shop. When clicked, it plays a click sound and hands its price, contents,
 * icons and best-price flag to ShopManager to fill the panels. It then switches to the pressed
 * sprite and stores packType as ShopManager's PackName.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPack : MonoBehaviour
{
    [Header("Pack content")]
    [SerializeField]
    private int money;
    [SerializeField]
    private int goldenRecords;
    [SerializeField]
    private int diamonds;
    [SerializeField]
    private float price;

    [SerializeField]
    private Sprite moneyImage;
    [SerializeField]
    private Sprite goldenRecordsImage;
    [SerializeField]
    private Sprite diamondsImage;
    [SerializeField]
    private bool isBestPrice;
    [SerializeField]
    private Sprite clickedButton;
    [SerializeField]
    private string packType;

    public void ShowPackContent()
    {
        SoundManager.instance.PlaySoundClick();
        ShopManager.instance.UpdatePanels(price, money, moneyImage, goldenRecords, goldenRecordsImage, diamonds, diamondsImage, isBestPrice);
        GetComponent<Image>().sprite = clickedButton;
        ShopManager.instance.PackName = packType;
    }
}
