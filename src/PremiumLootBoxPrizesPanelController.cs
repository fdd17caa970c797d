/*
 * Puts prize thumbnails into a fixed list of Image slots, prize i into slot i; slots past the
 * prize count keep their previous sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PremiumLootBoxPrizesPanelController : BaseMonoBehaviour
{
    [SerializeField] private List<Image> prizesImages;

    public void Show(List<CatalogPrize> catalogPrizes)
    {
        base.Show();

        for (int i = 0; i < catalogPrizes.Count; i++)
        {
            prizesImages[i].sprite = ResourcesSystem.Instance.GetPrizeThumbByID(catalogPrizes[i].id);
        }
    }
}
