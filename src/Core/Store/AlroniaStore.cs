/*
 * Sells four consumable crystal packs through Unity IAP, as a scene singleton that is also the
 * store listener. InitializePurchasing registers each pack under a generic ID mapped to a Google
 * Play ID and starts initialization. OnInitialized stores the controller and extension provider in
 * static fields, then runs the queued listeners. BuyProductID starts a purchase only once both are
 * set. ProcessPurchase matches the bought product against ItemDefinitions, credits crystals, logs
 * analytics and syncs to the cloud. Results and errors are shown to the player in a modal with
 * localized text.
 */
using UnityEngine.Purchasing;
using System;
using Assets.Scripts.Utils;
using System.Collections.Generic;
using Assets.Scripts.FX;
using UnityEngine.Events;
using Assets.Scripts.Analytics;
using Assets.Scripts.GUI;
using UnityEngine;
using Assets.Scripts.MainMenu;


namespace Assets.Scripts.Core.Store
{    
    public class AlroniaStore : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Generic product IDs used in code and in purchase events; ProcessPurchase and
        /// OnPurchaseFailed look them up against each definition's SoomlaID.
        /// </summary>
        public const string CRYSTAL_50_PACK_ID = "crystal_50";
        public const string CRYSTAL_100_PACK_ID = "crystal_100";
        public const string CRYSTAL_200_PACK_ID = "crystal_200";
        public const string CRYSTAL_500_PACK_ID = "crystal_500";

        /// <summary>
        /// Store-side IDs, bound to the generic IDs for GooglePlay in InitializePurchasing.
        /// </summary>
        private const string CRYSTAL_50_PACK_GOOGLE_ID = "crystal_pack_50";
        private const string CRYSTAL_100_PACK_GOOGLE_ID = "crystal_pack_100";
        private const string CRYSTAL_200_PACK_GOOGLE_ID = "crystal_pack_200";
        private const string CRYSTAL_500_PACK_GOOGLE_ID = "crystal_pack_500";

        public AudioClip PurchasedItemAudio;

        /// <summary>
        /// Run in insertion order by OnInitialized; a listener added after initialization has
        /// finished is not called.
        /// </summary>
        private LinkedList<UnityAction> onInitializedCallback = new LinkedList<UnityAction>();

        /// <summary>
        /// Static, so the static IsInitialized can check them without an instance.
        /// </summary>
        public static IStoreController StoreController;
        public static IExtensionProvider StoreExtensionProvider;

        public static AlroniaStore Instance { get; private set; }

        public StoreCrystalItemDefinition[] ItemDefinitions;

        /// <summary>
        /// The first instance becomes Instance and later ones destroy their GameObject; unlike the
        /// social singleton, this one is not kept across scene loads.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                MonoBehaviour.Destroy(gameObject);
            }
        }

        public void AddOnInitializedListener(UnityAction callback)
        {
            onInitializedCallback.AddLast(callback);
        }

        public void RemoveOnInitializedListener(UnityAction callback)
        {
            onInitializedCallback.Remove(callback);
        }

        /// <summary>
        /// Linear search over the inspector-assigned definitions; returns null when no SoomlaID
        /// equals the product ID.
        /// </summary>
        private StoreCrystalItemDefinition GetItemByID(string id)
        {
            foreach (StoreCrystalItemDefinition itemDefinition in this.ItemDefinitions)
            {
                if (itemDefinition.SoomlaID.Equals(id))
                {
                    return itemDefinition;
                }
            }

            return null;
        }

        /// <summary>
        /// One-button modal; the button and back-key actions are empty, so dismissing the message
        /// starts no further work.
        /// </summary>
        private void ShowModal(string formatedMsg)
        {
            ModalPanelDetails details = new ModalPanelDetails
            {
                question = formatedMsg,
                button1Details = new EventButtonDetails
                {
                    buttonLabel = LangProvider.GetText("L0013"),
                    action = delegate
                    {
                    }
                },
                backKeyAction = delegate
                {
                }
            };
            ModalPanel.Instance.NewChoice(details);
        }


        /// <summary>
        /// Returns at once when already initialized. Otherwise all four packs are registered as
        /// consumables, so each can be bought again after delivery.
        /// </summary>
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(CRYSTAL_50_PACK_ID, ProductType.Consumable, new IDs() { { CRYSTAL_50_PACK_GOOGLE_ID, GooglePlay.Name } });
            builder.AddProduct(CRYSTAL_100_PACK_ID, ProductType.Consumable, new IDs() { { CRYSTAL_100_PACK_GOOGLE_ID, GooglePlay.Name } });
            builder.AddProduct(CRYSTAL_200_PACK_ID, ProductType.Consumable, new IDs() { { CRYSTAL_200_PACK_GOOGLE_ID, GooglePlay.Name } });
            builder.AddProduct(CRYSTAL_500_PACK_ID, ProductType.Consumable, new IDs() { { CRYSTAL_500_PACK_GOOGLE_ID, GooglePlay.Name } });

            UnityPurchasing.Initialize(this, builder);

        }


        public static bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return StoreController != null && StoreExtensionProvider != null;
        }

        /// <summary>
        /// Three outcomes: not initialized shows the L0094 modal; a product that is unknown or
        /// unavailable is only logged, with no modal; an exception is shown through the L0052
        /// format with its message.
        /// </summary>
        public void BuyProductID(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    // If the stores throw an unexpected exception, use try..catch to protect my logic here.
                    Product product = StoreController.products.WithID(productId);
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: [{0}]", product.definition.id));
                        StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.LogError(string.Format("BuyProductID [{0}]: FAIL. Not purchasing product, either is not found or is not available for purchase", productId));
                    }
                }
                else
                {
                    this.ShowModal(LangProvider.GetText("L0094"));
                }
            }
            catch (Exception e)
            {
                ShowModal(string.Format(LangProvider.GetText("L0052"), e.Message));
            }
        }

        /// <summary>
        /// Called by Unity IAP once initialization succeeds; setting both static fields first makes
        /// IsInitialized true before the listeners run.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("CrystalStore successfully initialized");

            StoreController = controller;
            StoreExtensionProvider = extensions;

            foreach (UnityAction callback in onInitializedCallback)
            {
                callback();
            }
        }

        /// <summary>
        /// The failure reason enum is formatted into the L0052 error text, the same format used for
        /// purchase exceptions.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            ShowModal(string.Format(LangProvider.GetText("L0052"), error));
        }

        /// <summary>
        /// Returning Pending for a product with no definition leaves the transaction unfinished, so
        /// Unity IAP hands it to ProcessPurchase again later. Complete marks the consumable as
        /// delivered. Crystals are credited with SafeValue, while analytics and the message use
        /// Value.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            StoreCrystalItemDefinition item = GetItemByID(args.purchasedProduct.definition.id);

            if (item != null)
            {
                SoundManager.Instance.PlayAudio(PurchasedItemAudio);

                GameManager.Instance.MainPlayerData.CrystalsManager.Increment(item.SafeValue);
                AlroniaAnalytics.LogCrystalBuy(item.Value);
                GameManager.Instance.SyncronizeWithCloud();
            }
            else
            {
                ShowModal(LangProvider.GetText("L0095"));
                return PurchaseProcessingResult.Pending;
            }

            // Nests two localized formats: L0266 is filled with the pack's Value, and that text
            // fills L0049.
            ShowModal(string.Format(LangProvider.GetText("L0049"), string.Format(LangProvider.GetText("L0266"), item.Value)));
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Shows a modal per reason: payment declined, player cancellation (naming the pack through
        /// L0266) or any other reason through L0052. Every case is also logged as an error.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            switch (failureReason)
            {
                case PurchaseFailureReason.PaymentDeclined:
                    ShowModal(LangProvider.GetText("L0096"));
                    break;
                case PurchaseFailureReason.UserCancelled:
                    ShowModal(string.Format(LangProvider.GetText("L0050"),
                        string.Format(LangProvider.GetText("L0266"), GetItemByID(product.definition.id).Value)));
                    break;
                default:
                    ShowModal(string.Format(LangProvider.GetText("L0052"), failureReason));
                    break;
            }
            Debug.LogError("Ocorreu um erro na compra. " + failureReason);
        }
    }
}
