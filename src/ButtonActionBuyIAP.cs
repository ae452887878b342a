/*
 * Button action that asks the MenuScreenIAPMainBehaviour on its parent to purchase the product
 * named by labelToBuy.
 */
using UnityEngine;

public class ButtonActionBuyIAP : MonoBehaviour, IButtonAction
{
    public string labelToBuy;

    public void Action()
    {
        transform.parent.GetComponent<MenuScreenIAPMainBehaviour>().PurchaseProduct(labelToBuy);
    }
}
