/*
 * Stackable crafting material built from an Entity_Ingredient row, with a count Num that defaults
 * to 1. It reports itself as not equippable, which ItemSelectToggle relies on to cast it back, and
 * its icon is the sprite named Image in "Icon/ingredient", or null if none matches.
 */
using System;
using UnityEngine;

public class Ingredient : Item
{
    public Ingredient(Entity_Ingredient.Param p, int num = 1,bool favorite = false)
    {
        ID = p.id;
        Name = p.name;
        Image = p.image;
        adventureOnly = p.adventureOnly;
        rarity = (Rarity)p.rarity;
        Num = num;
        this.favorite = favorite;
    }

    public int Num { get; set; }
    public Boolean adventureOnly;

    public override Sprite GetSprite
    {
        get
        {



            Sprite[] sprites = Resources.LoadAll<Sprite>("Icon/ingredient");
            Sprite returnSprite = Array.Find(sprites, (sprite) => { return sprite.name.Equals(Image); });
            return returnSprite;
        }
    }

    public override bool IsEquippable
    {
        get
        {
            return false;
        }
    }

    public override string ToString()
    {
        string str = string.Empty;
        str += Name + "\n";
        str += "個数:" + Num;
        return str;
    }

}
