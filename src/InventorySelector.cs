/*
 * Builds and runs an inventory list screen: it sorts a set of items, spawns one toggle per item
 * over several frames, and shows details for whichever toggle turns on. ShowItems clears the old
 * toggles, picks the item set and hands it to SetItems. SetItems sorts the set, stops any spawn
 * coroutine still running, clears the detail panel and starts a new spawn. Each spawned toggle
 * gets a listener that calls Show when it turns on, so selectedItem follows the UI. Remove,
 * Enhance and ToggleFavorite act on that selection, or on every toggle that is on, then save
 * through GameManager and redraw.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InventorySelector : MonoBehaviour
{
  /// <summary>
  /// SetItems falls back to New for any value outside these three.
  /// </summary>
  public enum SortType
  {
    // 　新着順
    New,
    // 強さ順
    Strength,
    // レア度順
    Rare,
  }

  public GameObject itemTogglePrefab, itemToggleParent;
  public Text description;

  public Item selectedItem;
  public GameObject favorite;
  public List<GameObject> stars;

  public Toggle multiSelectTgl;
  public Text maxEquipNum;

  /// <summary>
  /// The unsorted list last shown, kept so TapSortFromStatus can re-sort it without reading the
  /// inventory again.
  /// </summary>
  List<Item> selectedItems;
  /// <summary>
  /// Kept so a later SetItems call can stop this coroutine first; otherwise two coroutines would
  /// add toggles for both lists into the same parent.
  /// </summary>
  IEnumerator asyncCreateToggles;

  public void ShowItems(List<Item> equips, SortType sort = SortType.New, bool fromMenu = false)
  {
    DeleteItemToggle();
    selectedItems = equips;
    SetItems(selectedItems, sort);

    // The toggle whose sortType matches is turned on and the loop stops there, so only toggles
    // found before it are turned off.
    var sortToggles = GameObject.FindGameObjectsWithTag("SortToggle");
    foreach (var t in sortToggles)
    {
      if (t.GetComponent<ItemSortToggle>().sortType == sort)
      {
        t.GetComponent<Toggle>().isOn = true;
        break;
      }
      t.GetComponent<Toggle>().isOn = false;
    }
  }

  public void ShowItems(List<Ingredient> items)
  {
    // Ingredient toggles use their own tag and are always ordered by rarity.
    DeleteHouchiItemToggle();
    SetItems(items.Cast<Item>().ToList(), SortType.Rare);
  }

  public void ShowItems(Item.Kind kind = Item.Kind.Weapon, SortType sort = SortType.New, bool fromMenu = false)
  {
    DeleteItemToggle();
    if (maxEquipNum != null)
    {
      var max = GameManager.instance.inventoryManager.maxEquipNum.ToString();
      if (kind == Item.Kind.Ingredient)
      {
        // Ingredients show a fixed cap instead of maxEquipNum, e.g. 12 ingredients gives "12/999".
        max = "999";
      }

      maxEquipNum.text = GameManager.instance.inventoryManager.FindEquipNum(kind) + "/" + max;
    }

    selectedItems = GameManager.instance.inventoryManager.items.Where(i => i.kind == kind)
        .ToList();
    SetItems(selectedItems, sort);
  }

  void SetItems(List<Item> equips, SortType sort)
  {
    List<Item> sortedEquips = null;
    switch (sort)
    {
      case SortType.New:
        sortedEquips = SortNew(equips);
        break;
      case SortType.Strength:
        sortedEquips = SortStrong(equips);
        break;
      case SortType.Rare:
        sortedEquips = SortRare(equips);
        break;
      default:
        sortedEquips = SortNew(equips);
        break;
    }

    if (asyncCreateToggles != null)
    {
      StopCoroutine(asyncCreateToggles);
    }

    asyncCreateToggles = AsyncCreateToggles(sortedEquips);

    // Clears the detail panel before any toggle exists; the first toggle turned on later selects
    // its item again.
    Show();

    StartCoroutine(asyncCreateToggles);
  }

  /// <summary>
  /// 重いので非同期で生成
  /// </summary>
  IEnumerator AsyncCreateToggles(List<Item> items)
  {
    bool isFirst = true;
    int counter = 0;
    foreach (var i in items)
    {
      var itemToggleGO = Instantiate(itemTogglePrefab);
      itemToggleGO.transform.SetParent(itemToggleParent.transform, false);
      itemToggleGO.GetComponent<Toggle>().group = itemToggleParent.GetComponent<ToggleGroup>();

      itemToggleGO.GetComponent<ItemSelectToggle>().Initialize(i);
      // The listener is added before isOn is set below, so turning the first toggle on already
      // calls Show for its item.
      AddTapBehavior(i, itemToggleGO.GetComponent<Toggle>());

      // In multi-select mode a toggle leaves the group so several can be on at once, and it starts
      // off; in single mode it joins the group and only the first toggle of the list is turned on.
      if (multiSelectTgl != null)
      {
        if (multiSelectTgl.isOn)
        {
          itemToggleGO.GetComponent<Toggle>().group = null;
          itemToggleGO.GetComponent<Toggle>().isOn = false;
        }
        else
        {
          itemToggleGO.GetComponent<Toggle>().isOn = false;
          itemToggleGO.GetComponent<Toggle>().group = itemToggleParent.GetComponent<ToggleGroup>();

          if (isFirst)
          {
            isFirst = false;
            itemToggleGO.GetComponent<Toggle>().isOn = true;
          }
        }
      }
      else
      {
        if (isFirst)
        {
          isFirst = false;
          itemToggleGO.GetComponent<Toggle>().isOn = true;
        }
      }

      // A frame is waited after the first four toggles, then after every three.
      if (counter >= 3)
      {
        counter = 0;
        yield return null;
      }

      counter++;
    }
  }

  /// <summary>
  /// Applies the current mode to every existing item toggle and leaves all of them off;
  /// selectedItem itself is not cleared here.
  /// </summary>
  public void TapMultiselectTgl()
  {
    var items = GameObject.FindGameObjectsWithTag("ItemToggle");
    foreach (var i in items)
    {
      if (multiSelectTgl.isOn)
      {
        i.GetComponent<Toggle>().group = null;
        i.GetComponent<Toggle>().isOn = false;
      }
      else
      {
        i.GetComponent<Toggle>().isOn = false;
        i.GetComponent<Toggle>().group = itemToggleParent.GetComponent<ToggleGroup>();
      }
    }
  }

  void AddTapBehavior(Item item, Toggle tgl)
  {
    tgl.onValueChanged.AddListener(isOn =>
    {
      // Turning off is ignored, so selectedItem keeps the last item that was turned on.
      if (isOn)
      {
        Show(item);
      }
    });
  }

  void DeleteItemToggle()
  {
    var itemToggles = GameObject.FindGameObjectsWithTag("ItemToggle");
    foreach (var t in itemToggles)
    {
      Destroy(t);
    }
  }

  void DeleteHouchiItemToggle()
  {
    var itemToggles = GameObject.FindGameObjectsWithTag("IngredientToggle");
    foreach (var t in itemToggles)
    {
      Destroy(t);
    }
  }

  public void Show(Item item = null)
  {
    foreach (var s in stars)
    {
      s.SetActive(false);
    }

    if (item == null)
    {
      selectedItem = null;
      description.text = string.Empty;

      if (favorite != null)
      {
        favorite.transform.parent.gameObject.SetActive(false);
      }

      return;
    }

    // Lights one star per rarity step, e.g. a rarity whose int value is 3 lights stars[0] to
    // stars[2]; stars needs at least as many entries as the highest rarity value.
    for (int i = 0; i < (int)item.rarity; i++)
    {
      stars[i].SetActive(true);
    }

    SetFavoriteIcon(item);
    description.text = item.ToString();
    selectedItem = item;
  }

  public void Remove()
  {
    var selectedItems = new List<Item>();

    // Reads every toggle that is on, so this works in both single and multi-select mode.
    var itemToggles = GameObject.FindGameObjectsWithTag("ItemToggle");
    foreach (var t in itemToggles)
    {
      if (t.GetComponent<Toggle>().isOn)
      {
        selectedItems.Add(t.GetComponent<ItemSelectToggle>().item);
      }
    }

    if (selectedItems.Count >= 1)
    {
      var destroyStone = 0;
      // Stones are summed while checking; the first equipped or favorite item shows a notice and
      // returns before any confirmation appears.
      foreach (var item in selectedItems)
      {
        if (item.IsEquippable)
        {
          var equip = (Equip)item;
          destroyStone += equip.DestroyStone();

          // The code treats -1 as not equipped to any player.
          if (equip.equippedPlayerId != -1)
          {
            GameManager.instance.NortificationCommon("装備中のアイテムは破壊できません");
            return;
          }

          if (equip.favorite)
          {
            GameManager.instance.NortificationCommon("お気に入り登録中のアイテムは破壊できません");
            return;
          }
        }
      }

      string message;
      if (selectedItems.Count == 1)
      {
        message = selectedItems[0].Name + "を破壊しますか?\n獲得強化石:" + destroyStone;
      }
      else
      {
        message = selectedItems.Count + "個のアイテムを破壊しますか?\n獲得強化石:" + destroyStone;
      }

      var conf = GameManager.instance.Confirmation(message);
      // Items are removed only when OK is pressed; the lambda captures this list and the stone
      // total.
      conf.OK.onClick.AddListener(() =>
      {
        foreach (var item in selectedItems)
        {
          GameManager.instance.inventoryManager.RemoveItem(item);
        }

        GameManager.instance.inventoryManager.enhanceStoneNum += destroyStone;
        GameManager.instance.Save();
        // Redraws using the stored kind and sort so the list keeps its current view.
        ShowItems(GameManager.instance.inventoryManager.CurrentItemType,
          GameManager.instance.inventoryManager.CurrentSortType);
      });
    }
  }

  public void Enhance()
  {
    // Checks run in order: multi-select mode, nothing selected, then not equippable; the first
    // that fails shows its notice and stops.
    if (multiSelectTgl.isOn)
    {
      GameManager.instance.NortificationCommon("一括モードをオフにしてください");
      return;
    }

    if (selectedItem == null)
    {
      GameManager.instance.NortificationCommon("強化対象を選択してください");
      return;
    }

    if (!selectedItem.IsEquippable)
    {
      GameManager.instance.NortificationCommon("素材は強化できません");
      return;
    }

    var selected = (Equip)selectedItem;
    // The dialog shows the cost from NeedEnhanceStone; DoEnhance runs only on OK.
    var conf = GameManager.instance.Confirmation("対象のアイテムを強化しますか？\n必要強化石:" + selected.NeedEnhanceStone());
    conf.OK.onClick.AddListener(() =>
    {
      selected.DoEnhance();

      GameManager.instance.Save();
      Show(selectedItem);
    });
  }

  public void ToggleFavorite()
  {
    // Assumes an item is selected; nothing here checks for null.
    selectedItem.favorite = !selectedItem.favorite;
    SetFavoriteIcon(selectedItem);
    GameManager.instance.Save();
  }

  void SetFavoriteIcon(Item item)
  {
    if (favorite != null)
    {
      favorite.transform.parent.gameObject.SetActive(true);

      // The favorite object is shown when the item is not a favorite and hidden when it is.
      if (item.favorite)
      {
        favorite.SetActive(false);
      }
      else
      {
        favorite.SetActive(true);
      }
    }
  }

  public void TapSort(SortType sortType)
  {
    // The sort choice is stored and saved; TapSortFromStatus below re-sorts without storing it.
    GameManager.instance.inventoryManager.CurrentSortType = sortType;
    ShowItems(GameManager.instance.inventoryManager.CurrentItemType, sortType);
    GameManager.instance.Save();
  }

  public void TapSortFromStatus(SortType sortType)
  {
    ShowItems(selectedItems, sortType, true);
  }

  public void TapItemType(Item.Kind kind)
  {
    GameManager.instance.inventoryManager.CurrentItemType = kind;
    ShowItems(kind, GameManager.instance.inventoryManager.CurrentSortType);
    GameManager.instance.Save();
  }

  public List<Item> SortNew(List<Item> items)
  {
    // Enumerable.Reverse returns a new sequence and leaves the input untouched, e.g. [A,B,C]
    // becomes [C,B,A].
    return Enumerable.Reverse(items).ToList();
  }

  public List<Item> SortStrong(List<Item> items)
  {
    // The kind comes from the first item and is taken to hold for the whole list; weapons,
    // accessories and other non-ingredient kinds are cast to Equip, so those lists must hold Equip
    // instances, and ingredients are ordered by name descending.
    var kind = items.Count > 0 ? items[0].kind : GameManager.instance.inventoryManager.CurrentItemType;
    switch (kind)
    {
      case Item.Kind.Weapon:
        return items.Cast<Equip>().OrderByDescending(e => e.EnhancedATK).Cast<Item>().ToList();
      case Item.Kind.Ingredient:
        return items.OrderByDescending(i => i.Name).ToList();
      case Item.Kind.Accessory:
        return items.Cast<Equip>().OrderByDescending(e => e.EnhancedHP).Cast<Item>().ToList();
      default:
        return items.Cast<Equip>().OrderByDescending(e => e.EnhancedDEF).Cast<Item>().ToList();
    }
  }

  public List<Item> SortRare(List<Item> items)
  {
    // OrderByDescending is a stable sort, so items of equal rarity keep their input order.
    return items.OrderByDescending(i => i.rarity).ToList();
  }
}
