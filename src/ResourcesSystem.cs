/*
 * Holds the game's sprite lists as a ScriptableObject asset, loaded on first use, and finds
 * sprites by matching their names to ids. It also saves and loads promo title images as files
 * under the persistent data folder. ThumbnailData pairs a sprite with an id taken from its name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Instance loads this asset by the name "ResourcesSystem", so it must exist under a Resources
/// folder with that name.
/// </summary>
[CreateAssetMenu(fileName = "ResourcesSystem", menuName = "ScriptableObject/ResourcesSystem", order = 1)]
public class ResourcesSystem : ScriptableObject
{
    public const string PROMO_TITLE_IMAGES_PATH = "/PromoTitleImages/";
    
    public static ResourcesSystem instance;

    public List<Sprite> vehicleThumbs;
    public List<Sprite> powerUpThumbs;
    public List<Sprite> iapItemThumbs;
    public List<Sprite> currencyBundleThumbs;
    public List<Sprite> prizeThumbs;
    public List<Sprite> tipsThumbs;
    public List<Sprite> currencyIcons;

    public static ResourcesSystem Instance
    {
        get
        {
            // Loaded once and cached; if the load yields nothing of this type, the field stays
            // null and the next access tries again.
            if (instance == null)
            {
                instance = Resources.Load("ResourcesSystem") as ResourcesSystem;
            }

            return instance;
        }
    }

    /// <summary>
    /// Classes with no case here return null, and each typed getter returns null when no sprite
    /// name matches.
    /// </summary>
    public Sprite GetThumbByItemClass(ItemClass itemClass, string id)
    {
        switch (itemClass)
        {
            case ItemClass.Vehicle:
                return GetVehicleThumbByID(id);
            case ItemClass.PowerUp:
                return GetPowerUpThumbByID(id);
            case ItemClass.IAPItem:
                return GetIAPItemThumbByID(id);
            case ItemClass.CurrencyBundle:
                return GetCurrencyBundleThumbByID(id);
            case ItemClass.Prize:
                return GetPrizeThumbByID(id);
            default:
                return null;
        }
    }

    /// <summary>
    /// Checks every list in turn, so a later list wins on a shared name: an id found in both
    /// vehicleThumbs and prizeThumbs returns the prize sprite. currencyIcons is not searched, and
    /// null comes back when nothing matches.
    /// </summary>
    public Sprite GetThumbByID(string id)
    {
        Sprite result = null;

        if (vehicleThumbs.Any(thumb => thumb.name == id))
        {
            result = vehicleThumbs.First(thumb => thumb.name == id);
        }
        if (powerUpThumbs.Any(thumb => thumb.name == id))
        {
            result = powerUpThumbs.First(thumb => thumb.name == id);
        }
        if (iapItemThumbs.Any(thumb => thumb.name == id))
        {
            result = iapItemThumbs.First(thumb => thumb.name == id);
        }
        if (currencyBundleThumbs.Any(thumb => thumb.name == id))
        {
            result = currencyBundleThumbs.First(thumb => thumb.name == id);
        }
        if (prizeThumbs.Any(thumb => thumb.name == id))
        {
            result = prizeThumbs.First(thumb => thumb.name == id);
        }
        if (tipsThumbs.Any(thumb => thumb.name == id))
        {
            result = tipsThumbs.First(thumb => thumb.name == id);
        }

        return result;
    }

    public Sprite GetVehicleThumbByID(string vehicleID)
    {
        return vehicleThumbs.FirstOrDefault(thumb => thumb.name == vehicleID);
    }

    public Sprite GetPowerUpThumbByID(string powerUpID)
    {
        return powerUpThumbs.FirstOrDefault(thumb => thumb.name == powerUpID);
    }

    public Sprite GetIAPItemThumbByID(string iapItemID)
    {
        return iapItemThumbs.FirstOrDefault(thumb => thumb.name == iapItemID);
    }

    public Sprite GetCurrencyBundleThumbByID(string currencyBundleID)
    {
        return currencyBundleThumbs.FirstOrDefault(thumb => thumb.name == currencyBundleID);
    }

    public Sprite GetPrizeThumbByID(string prizeID)
    {
        return prizeThumbs.FirstOrDefault(thumb => thumb.name == prizeID);
    }

    public Sprite GetCurrencyIconByCode(CurrencyCode currencyCode)
    {
        // The icon's sprite name must equal the enum member's name as given by ToString.
        return currencyIcons.FirstOrDefault(icon => icon.name == currencyCode.ToString());
    }

    public Texture GetPromoTitleTextureByID(string id)
    {
        if (File.Exists(Application.persistentDataPath + PROMO_TITLE_IMAGES_PATH + id))
        {
            var bytes = File.ReadAllBytes(Application.persistentDataPath + PROMO_TITLE_IMAGES_PATH + id);

            // The 32×32 size is only a starting point, since LoadImage resizes the texture to the
            // decoded image.
            var texture = new Texture2D(32, 32, TextureFormat.RGBA32, false);
            texture.LoadImage(bytes);

            return texture;
        }
        return null;
    }

    public void SetPromoTitleTexture(string id, Texture texture)
    {
        if (!Directory.Exists(Application.persistentDataPath + PROMO_TITLE_IMAGES_PATH))
        {
            Directory.CreateDirectory(Application.persistentDataPath + PROMO_TITLE_IMAGES_PATH);
        }
        // An id ending in ".png" is written as PNG and any other as JPG; the texture must be a
        // Texture2D.
        var bytes = id.EndsWith(".png") ? (texture as Texture2D).EncodeToPNG() : (texture as Texture2D).EncodeToJPG();
        File.WriteAllBytes(Application.persistentDataPath + PROMO_TITLE_IMAGES_PATH + id, bytes);
    }
}

[Serializable]
public class ThumbnailData
{
    public Sprite sprite;

    /// <summary>
    /// Throws if no sprite is assigned.
    /// </summary>
    public string id { get { return sprite.name; } }
}
