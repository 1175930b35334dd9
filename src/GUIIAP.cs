using UnityEngine;
using System.Collections.Generic;

public class GUIIAP : MonoBehaviour
{
    public static GUIIAP instance;

    // True once the buy buttons carry the store's prices; the buy button of the died panel waits for it.
    public bool isGuiSet;

    // Builds the buy panel (hidden) for this scene, under the game GUI.
    public static void SetInstance()
    {
        if (instance == null)
        {
            GameObject guiIAP = Instantiate(Resources.Load("GUIIAP")) as GameObject;

            if (GUIGame.instance != null)
            {
                guiIAP.transform.parent = GUIGame.instance.transform;
                guiIAP.transform.localScale = new Vector3(1f, 1f, 1f);
                guiIAP.transform.localPosition = new Vector3(0f, 0f, 0f);
            }

            instance = guiIAP.GetComponent<GUIIAP>();
        }
    }

    // Puts each product's price on its buy button ("20", "50", "150", "500").
    public void SetGuiIAP(List<BillingProduct> skusList)
    {
        if (skusList == null || skusList.Count < 1)
            return;

        Transform panel = GetPanel();

        foreach (BillingProduct product in skusList)
        {
            int wrenches = IAPManager.GetWrenchAmount(product.sku);
            Transform button = panel.Find(wrenches.ToString());

            if (button != null)
            {
                Transform priceLabel = button.Find("label_price");

                if (priceLabel != null)
                    priceLabel.GetComponent<UILabel>().text = wrenches + " wrenches  " + product.price;
            }
        }

        isGuiSet = true;
    }

    public void ToggleIAPGui(bool isVisible)
    {
        GetPanel().gameObject.SetActive(isVisible);
    }

    private Transform GetPanel()
    {
        return transform.Find("IAPPanel");
    }
}
