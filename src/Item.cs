/*
 * Defines the abstract Item base shared by Equip and Ingredient, and two Unity UI components that
 * show items. ItemSelectToggle fills a slot from an Item or a Blueprint, using IsEquippable to
 * decide whether to cast to Ingredient or Equip. MakedEquipScript shows a crafted item's name on
 * one of two backgrounds chosen by rarity.
 */
using UnityEngine;
using System;

public abstract class Item
{
    /// <summary>
    /// Values start at 1, so casts from data and (int)rarity in Equip.DestroyStone use 1 to 5; the
    /// field defaults to Poor.
    /// </summary>
    public enum Rarity { Poor = 1, Normal = 2, Good = 3, Great = 4, Legend = 5 }
    public Rarity rarity = Rarity.Poor;
    /// <summary>
    /// Equip parses kind from strings; Ingredient never sets it, so ingredients keep the default
    /// value Ingredient.
    /// </summary>
    public enum Kind { Ingredient, Weapon, Shield, Helm, Armor, Boots, Accessory, Unknown }

    public Kind kind;
    public bool favorite;
    public int ID { get; set; }
    public String Name { get; set; }//アイテム名
    public String Image { get; set; }//画像名

    /// <summary>
    /// Wraps Name in a rich-text colour tag for Good, Great and Legend; Poor and Normal return Name
    /// unchanged.
    /// </summary>
    public string NameWithColor
    {
        get
        {
            string str = string.Empty;
            string strAfter = string.Empty;
            if (rarity == Rarity.Good)
            {
                str = "<color=" + TextMaster.COLOR_3star + ">";
                strAfter = "</color>";
            }
            else if (rarity == Rarity.Great)
            {
                str = "<color=" + TextMaster.COLOR_4star + ">";
                strAfter = "</color>";
            }
            else if(rarity == Rarity.Legend)
            {
                str = "<color=" + TextMaster.COLOR_5star + ">";
                strAfter = "</color>";
            }
            return str + Name + strAfter;
        }
    }

    public abstract Sprite GetSprite { get; }
    public abstract Boolean IsEquippable { get; }
}

public class ItemSelectToggle : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public Item item;

    public UnityEngine.UI.Image image;
    public UnityEngine.UI.Text ingredientNum;

    public GameObject rarity3;
    public GameObject rarity4;
    public GameObject rarity5;
    public GameObject equipCharacter;
    public GameObject favrite;
    public GameObject secret;
    /// <summary>
    /// Only switches overlays on and never hides them; ResetBG clears the three rarity backgrounds
    /// but not the favourite or wearer markers.
    /// </summary>
    public void Initialize(Item i)
    {
        item = i;
        image.sprite = i.GetSprite;

        if(i.favorite)
        {
            favrite.SetActive(true);
        }

        switch (i.rarity)
        {
            case Item.Rarity.Good:
                rarity3.SetActive(true);
                break;
            case Item.Rarity.Great:
                rarity4.SetActive(true);
                break;
            case Item.Rarity.Legend:
                rarity5.SetActive(true);
                break;
        }

        // Anything not equippable is treated as an Ingredient, and a count is shown only when it
        // is above 1.
        if (!i.IsEquippable)
        {
            Ingredient ingredient = (Ingredient)i;
            if (ingredient.Num > 1)
            {
                ingredientNum.text = ingredient.Num.ToString();
            }

        }
        else
        {
            var equip = (Equip)i;
            if (equip.equippedPlayerId != -1)
            {
                equipCharacter.SetActive(true);
                // Looks up the wearer in playerManager.players by equippedPlayerId to show their
                // front sprite.
                equipCharacter.GetComponent<UnityEngine.UI.Image>().sprite = GameManager.instance.playerManager.players.Find(p => p.ID == equip.equippedPlayerId).GetFrontSprite;
            }
        }
    }

    /// <summary>
    /// A null blueprint shows the secret placeholder, hides the image and leaves item unset.
    /// </summary>
    public void Initialize(Blueprint bp)
    {
        if (bp == null)
        {
            image.gameObject.SetActive(false);
            secret.SetActive(true);
            return;
        }
        item = bp.makeProduct;
        image.sprite = bp.makeProduct.GetSprite;

    }

    public void ResetBG()
    {
        rarity3.SetActive(false);
        rarity4.SetActive(false);
        rarity5.SetActive(false);
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        SoundManager.instance.PlayButtonSE();
    }
}

public class MakedEquipScript : MonoBehaviour
{
    public UnityEngine.UI.Text equipName;

    public GameObject normalBG;
    public GameObject rareBG;

    /// <summary>
    /// Great and Legend share the rare background; every other rarity gets the normal one.
    /// </summary>
    public void Init(Item.Rarity rarity, string name)
    {
        equipName.text = name;
        if (rarity == Item.Rarity.Great)
        {
            rareBG.SetActive(true);
        }
        else if (rarity == Item.Rarity.Legend)
        {
            rareBG.SetActive(true);
        }
        else
        {
            normalBG.SetActive(true);
        }

    }

}
