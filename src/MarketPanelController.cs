/*
 * Lays items onto pooled tiles: every tile is hidden, then tile i shows item i. The first tile is
 * cloned under this transform whenever the list outgrows the pool, and extra tiles stay hidden for
 * later calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MarketPanelController : BaseMonoBehaviour
{
    [SerializeField]
    private List<MarketItemPanelController> itemPanelControllers = null;

    public void Show(List<MarketItemData> items)
    {
        Show();

        HidePanels();

        for (int i = 0; i < items.Count; i++)
        {
            if (itemPanelControllers.Count <= i)
                InstantiateItemPanelController();

            this.itemPanelControllers[i].Show(items[i]);
        }
    }

    private void HidePanels()
    {
        itemPanelControllers.ForEach(controller => controller.Hide());
    }

    private void InstantiateItemPanelController()
    {
        // Needs at least one tile in the serialized list to clone.
        MarketItemPanelController itemPanelController = Instantiate(itemPanelControllers[0], this.transform).GetComponent<MarketItemPanelController>();
        this.itemPanelControllers.Add(itemPanelController);
    }
}
