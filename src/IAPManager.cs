/*
 * Registers five consumable diamond products with Unity IAP when constructed, and credits the
 * player when the store reports a purchase. The constructor builds the catalog and starts
 * initialization with this object as the listener. OnInitialized stores the controller later, so
 * controller stays null until then. ProcessPurchase maps the product id to a diamond amount
 * through GameManager.instance, saves, and marks the transaction complete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    /// <summary>
    /// Each id serves as both the catalog id and the Google Play and Apple App Store id, so the
    /// store listings must use these exact strings.
    /// </summary>
    private static string dia1 = "10_diamond";
    private static string dia2 = "80_diamond";
    private static string dia3 = "200_diamond";
    private static string dia4 = "400_diamond";
    private static string dia5 = "900_diamond";

    public IStoreController controller;

    public IAPManager()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(dia1, ProductType.Consumable, new IDs()
        {
            { dia1, GooglePlay.Name },
            { dia1, AppleAppStore.Name }
        });
        builder.AddProduct(dia2, ProductType.Consumable, new IDs()
        {
            { dia2, GooglePlay.Name },
            { dia2, AppleAppStore.Name }
        });
        builder.AddProduct(dia3, ProductType.Consumable, new IDs()
        {
            { dia3, GooglePlay.Name },
            { dia3, AppleAppStore.Name }
        });
        builder.AddProduct(dia4, ProductType.Consumable, new IDs()
        {
            { dia4, GooglePlay.Name },
            { dia4, AppleAppStore.Name }
        });
        builder.AddProduct(dia5, ProductType.Consumable, new IDs()
        {
            { dia5, GooglePlay.Name },
            { dia5, AppleAppStore.Name }
        });
        // Initialization runs asynchronously, and its outcome arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // The ordinal comparison makes the match exact and case-sensitive. Each branch sets the
        // credited amount, not the number in the id; for example, 80_diamond credits 100.
        if (String.Equals(args.purchasedProduct.definition.id, dia1, StringComparison.Ordinal))
        {
            GameManager.instance.inventoryManager.AddDiamond(10);
            GameManager.instance.NortificationCommon("10ダイヤ入手");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, dia2, StringComparison.Ordinal))
        {
            GameManager.instance.inventoryManager.AddDiamond(100);
            GameManager.instance.NortificationCommon("100ダイヤ入手");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, dia3, StringComparison.Ordinal))
        {
            GameManager.instance.inventoryManager.AddDiamond(260);
            GameManager.instance.NortificationCommon("260ダイヤ入手");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, dia4, StringComparison.Ordinal))
        {
            GameManager.instance.inventoryManager.AddDiamond(550);
            GameManager.instance.NortificationCommon("550ダイヤ入手");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, dia5, StringComparison.Ordinal))
        {
            GameManager.instance.inventoryManager.AddDiamond(1300);
            GameManager.instance.NortificationCommon("1300ダイヤ入手");
        }
        else
        {
            // An unrecognized id credits nothing but still reaches the save and the Complete
            // result below.
            GameManager.instance.Confirmation("エラー:認識できない商品です ID:" + args.purchasedProduct.definition.id);
        }
        // The new balance is saved before returning Complete, because Complete tells Unity IAP the
        // purchase is finished and will not be delivered again.
        GameManager.instance.Save(false);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }
}
