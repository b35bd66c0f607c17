// The player's button presses, one typed line each (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Applies one typed line between frames; false ends the run.
    /// </summary>
    public static bool Apply(string line)
    {
        // Splitting on spaces and dropping empty pieces turns "wait   2" into ["wait", "2"]. A
        // blank or all-space line gives no words and returns true without doing anything. The
        // later words are read with int.Parse, float.Parse and Enum.Parse with no checks, so a
        // missing or malformed argument throws.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        GameManager gm = GameManager.instance;
        switch (w[0])
        {
            case "quit":
                return false;
            case "wait":
                // Runs that many seconds of game time in whole frames. For example, "wait 2" at 30
                // fps steps 60 frames.
                Scenes.Run(float.Parse(w[1]));
                break;
            case "adventure":
                // The place is selected first because TapGo and TapCollect act on the selected
                // place. An optional third word goes to TapGo, with 1 when it is left out.
                MapCtrl.instance.SelectPlace(gm.placeManager.FindById(int.Parse(w[1])));
                MapCtrl.instance.TapGo(w.Length > 2 ? int.Parse(w[2]) : 1);
                break;
            case "collect":
                MapCtrl.instance.SelectPlace(gm.placeManager.FindById(int.Parse(w[1])));
                MapCtrl.instance.TapCollect();
                break;
            case "skill":
                // Skill numbers count from 1, so "skill 1" presses skillBtn[0]. Press only prints
                // a note when that button is hidden.
                Press(BattleManager.instance.skillBtn[int.Parse(w[1]) - 1]);
                break;
            case "restore":
                Press(gm.adventureManager.restoreBtn);
                break;
            case "retire":
                // The return button is on the adventure panel, shown while the party is out.
                if (gm.adventureManager.placeNamePanel.activeSelf) gm.adventureManager.Retire();
                else Console.WriteLine("(not on an adventure)");
                break;
            case "ok":
                // The lambda picks which button of the open dialog is pressed, and PressDialog
                // uses it to choose the dialog too.
                PressDialog(c => c.OK);
                break;
            case "no":
                PressDialog(c => c.NO);
                break;
            case "speedy":
                PressDialog(c => c.Speedy);
                break;
            case "make":
                Make(int.Parse(w[1]));
                break;
            case "making":
                ConditionCtrl.instance.TapMaking();
                break;
            case "items":
                Items(w);
                break;
            case "select":
                // Numbers count the toggles under the inventory's item parent from 1, in the order
                // Items printed them.
                Toggle toggle = ShownToggles()[int.Parse(w[1]) - 1];
                // A toggle in a ToggleGroup is always set on, so choosing it again keeps it
                // selected. A toggle with no group flips instead.
                toggle.isOn = !toggle.isOn || toggle.group != null;
                break;
            case "fav":
                // The favourite button is shown only while an item is selected.
                if (Scenes.Inventory.favorite.transform.parent.gameObject.activeSelf) Scenes.Inventory.ToggleFavorite();
                break;
            case "multi":
                Scenes.Inventory.multiSelectTgl.isOn = !Scenes.Inventory.multiSelectTgl.isOn;
                break;
            case "enhance":
                Scenes.Inventory.Enhance();
                break;
            case "destroy":
                Scenes.Inventory.Remove();
                break;
            case "equip":
                // The first number is a listed item and the second is a player ID, not a party
                // slot.
                Equip(ShownToggles()[int.Parse(w[1]) - 1].GetComponent<ItemSelectToggle>().item, int.Parse(w[2]));
                break;
            case "rebirth":
                // The rebirth button is shown once place 8's normal boss has been beaten.
                if (gm.canRebirth) gm.DoRebirth();
                else Console.WriteLine("(rebirth opens after the normal boss of place 8)");
                break;
            case "point":
                // The skill name matches RebirthManager.Skill case-insensitively, so "atk" and
                // "ATK" pick the same member. An unknown name throws.
                gm.rebirthManager.UsePoint((RebirthManager.Skill)Enum.Parse(typeof(RebirthManager.Skill), w[1], true));
                break;
            case "buy":
                gm.PurchaseDiamonds(w[1]);
                break;
            case "video":
                // The video button waits out six hours after each video.
                if (gm.timeManager.CanViewRewardVideo()) gm.ShowRewardedAd();
                else Console.WriteLine("(next video in " + gm.timeManager.RemainTimeViewRewardVideo() + ")");
                break;
            case "share":
                gm.TapShare();
                break;
            case "status":
                Status();
                break;
            default:
                Console.WriteLine("(unknown command: " + w[0] + ")");
                break;
        }
        // Every command except quit keeps the run going, including unknown commands and those that
        // only print a refusal.
        return true;
    }

    static void Press(Button button)
    {
        // activeInHierarchy is false when any parent is inactive, so a button inside a hidden
        // panel counts as not shown.
        if (button.gameObject.activeInHierarchy) button.onClick.Invoke();
        else Console.WriteLine("(" + button.gameObject.name + " is not shown)");
    }

    static void PressDialog(Func<Confirmation, Button> button)
    {
        // Dialog3 is checked first, so it wins when both dialogs are open. A dialog qualifies only
        // if it is active and has the chosen button, which lets "speedy" pass over Dialog because
        // Dialog is built without a Speedy button.
        Confirmation open = new[] { Scenes.Dialog3, Scenes.Dialog }.FirstOrDefault(c => c.gameObject.activeSelf && button(c) != null);
        if (open != null) button(open).onClick.Invoke();
        else Console.WriteLine("(no dialog with that button is open)");
    }

    static void Make(int blueprintId)
    {
        // The manager's full list is used only to learn the blueprint's kind and difficulty. An
        // unknown ID returns without printing anything.
        Blueprint bp = GameManager.instance.blueprintManager.blueprints.FirstOrDefault(b => b.ID == blueprintId);
        if (bp == null) return;
        // Opening the tab fills MakeCtrl.targets. The blueprint is looked up again there because
        // Select and TapMake work on the instance the screen lists.
        MakeCtrl.instance.TapTab(bp.makeProduct.kind, bp.Difficulty);
        bp = MakeCtrl.instance.targets.FirstOrDefault(b => b.ID == blueprintId);
        if (bp == null)
        {
            Console.WriteLine("(blueprint " + blueprintId + " is not on the make screen yet)");
            return;
        }
        MakeCtrl.instance.Select(bp);
        MakeCtrl.instance.TapMake();
    }

    /// <summary>
    /// Shows a kind (and a sort), waits the frames the screen takes to build its item toggles, and
    /// lists them in the order shown.
    /// </summary>
    static void Items(string[] w)
    {
        // The kind name matches Item.Kind case-insensitively. The optional sort in w[2] is parsed
        // the same way against InventorySelector.SortType.
        Item.Kind kind = (Item.Kind)Enum.Parse(typeof(Item.Kind), w[1], true);
        Scenes.Inventory.TapItemType(kind);
        if (w.Length > 2) Scenes.Inventory.TapSort((InventorySelector.SortType)Enum.Parse(typeof(InventorySelector.SortType), w[2], true));
        int count = GameManager.instance.inventoryManager.items.Count(i => i.kind == kind);
        // The loop runs count + 2 frames. For example, 5 weapons gives 7 frames, so every toggle
        // of the kind exists before the list is read.
        for (int i = 0; i <= count + 1; i++) Scenes.Frame();
        int n = 1;
        foreach (Toggle t in ShownToggles())
        {
            Item item = t.GetComponent<ItemSelectToggle>().item;
            // Numbering starts at 1, which is the numbering that "select" and "equip" take.
            string text = n++ + ": " + item.Name;
            if (item is Ingredient) text += " x" + ((Ingredient)item).Num;
            if (item is Equip && ((Equip)item).Enhance > 0) text += " +" + ((Equip)item).Enhance;
            // An equippedPlayerId of -1 marks an equip nobody wears, and any other value adds
            // "(E)".
            if (item is Equip && ((Equip)item).equippedPlayerId != -1) text += " (E)";
            if (item.favorite) text += " ★";
            Console.WriteLine(text);
        }
    }

    public static List<Toggle> ShownToggles()
    {
        Transform parent = Scenes.Inventory.itemToggleParent.transform;
        List<Toggle> toggles = new List<Toggle>();
        // Children are read in sibling order, which is the order the screen shows them.
        for (int i = 0; i < parent.childCount; i++) toggles.Add(parent.GetChild(i).GetComponent<Toggle>());
        return toggles;
    }

    static void Equip(Item item, int playerId)
    {
        // An unknown player ID leaves player null, and the check below returns without printing.
        Player player = GameManager.instance.playerManager.players.FirstOrDefault(p => p.ID == playerId);
        Dictionary<Item.Kind, Player.BodyParts> parts = new Dictionary<Item.Kind, Player.BodyParts>
        {
            { Item.Kind.Weapon, Player.BodyParts.RightHand }, { Item.Kind.Shield, Player.BodyParts.LeftHand },
            { Item.Kind.Helm, Player.BodyParts.Head }, { Item.Kind.Armor, Player.BodyParts.Body },
            { Item.Kind.Boots, Player.BodyParts.Foot }, { Item.Kind.Accessory, Player.BodyParts.Neck },
        };
        // Only the six kinds in the table have a body part. Any other kind returns quietly.
        if (player == null || !parts.ContainsKey(item.kind)) return;
        // The player's updated line is printed only when the inventory manager reports that the
        // equip succeeded.
        if (GameManager.instance.inventoryManager.Equip(player, (Equip)item, parts[item.kind])) Console.WriteLine(PlayerLine(player));
    }

    static void Status()
    {
        GameManager gm = GameManager.instance;
        TimeManager time = gm.timeManager;
        Console.WriteLine("diamonds " + gm.inventoryManager.diamond + ", enhance stones " + gm.inventoryManager.enhanceStoneNum
            + ", smith rank " + gm.smithRank + " (exp " + gm.smithExp + "), rebirth points " + gm.rebirthManager.remainSkillPoint);
        foreach (Player p in gm.playerManager.players) Console.WriteLine(PlayerLine(p));
        Console.WriteLine("collecting at " + time.collectPlace.ID + ":" + time.collectPlace.Name + " Lv" + time.collectPlace.Level
            + ", next in " + (int)Math.Max(0, time.remainCollectSec) + "s");
        Console.WriteLine("making: " + (time.createItemList.Count == 0 ? "nothing"
            : string.Join(", ", time.createItemList.Select(bp => bp.makeProduct.Name)) + " (head done in " + time.ShowRemainMakeTime() + ")"));
        Console.WriteLine("fps: " + GUI.lastLabel);
    }

    static string PlayerLine(Player p)
    {
        string gear = string.Join(", ", p.AllExistedEquips().Select(e => e.Name));
        // A Position of 1 or more is a party slot, and anything lower prints as "smith". The gear
        // list in brackets appears only when the player wears at least one equip.
        return (p.Position >= 1 ? "party " + p.Position : "smith") + ": " + p.ID + " " + p.Name + " Lv" + p.Level + " exp " + p.Exp
            + " HP " + p.TotalHP + " ATK " + p.TotalATK + " DEF " + p.TotalDEF + (gear.Length > 0 ? " [" + gear + "]" : "");
    }
}
