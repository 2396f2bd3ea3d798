// Stand-in for the Unibill in-app billing plug-in: no store is reachable, so the catalogue is the game's inventory resource and every purchase fails, unless a test turns purchases on.
using System;
using System.Collections.Generic;
using Unibill;

namespace Unibill
{
    public enum UnibillState
    {
        SUCCESS,
        SUCCESS_WITH_ERRORS,
        CRITICAL_ERROR,
    }

    public enum PurchaseFailureReason
    {
        BillerNotReadyYet,
        BillingUnavailable,
        CannotRepurchaseNonconsumable,
        ItemUnavailable,
        PaymentDeclined,
        SignatureInvalid,
        UserCancelled,
    }

    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem purchasedItem, string receipt, string transactionId)
        {
            PurchasedItem = purchasedItem;
            Receipt = receipt;
            TransactionId = transactionId;
        }

        public PurchasableItem PurchasedItem { get; private set; }
        public string Receipt { get; private set; }
        public string TransactionId { get; private set; }
    }

    public class PurchaseFailedEvent
    {
        public PurchaseFailedEvent(PurchasableItem purchasedItem, PurchaseFailureReason reason, string message)
        {
            PurchasedItem = purchasedItem;
            Reason = reason;
            Message = message;
        }

        public PurchasableItem PurchasedItem { get; private set; }
        public PurchaseFailureReason Reason { get; private set; }
        public string Message { get; private set; }
    }
}

/// <summary>A product of the store catalogue.</summary>
public class PurchasableItem
{
    public PurchasableItem(string id, string name, decimal priceInLocalCurrency, string isoCurrencySymbol)
    {
        Id = id;
        this.name = name;
        this.priceInLocalCurrency = priceInLocalCurrency;
        this.isoCurrencySymbol = isoCurrencySymbol;
    }

    public string Id { get; private set; }
    public string name { get; private set; }
    public decimal priceInLocalCurrency { get; private set; }
    public string isoCurrencySymbol { get; private set; }

    public string localizedPriceString
    {
        // Gives the ISO code followed by the invariant number, for example "USD4.99", whereas
        // Unibill takes the formatted, localized price from the store.
        get { return isoCurrencySymbol + priceInLocalCurrency.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }
}

public static class Unibiller
{
    static readonly List<PurchasableItem> items = new List<PurchasableItem>();
    static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<PurchasableItem> onPurchaseCancelled;

    /// <summary>Test switch: while false (the default) every purchase fails as billing unavailable.</summary>
    public static bool PurchasesSucceed;

    /// <summary>True once initialised with a non-empty catalogue.</summary>
    public static bool Initialised { get; private set; }

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return items.ToArray(); }
    }

    /// <summary>
    /// Takes the products of the game's inventory resource ([{"id", "name", "price", "currency"}])
    /// and reports the biller ready, or failed when there is nothing to sell. The game passes no list.
    /// </summary>
    public static void Initialise(List<PurchasableItem> products = null)
    {
        items.Clear();
        UnityEngine.TextAsset inventory = UnityEngine.Resources.Load("unibillInventory.json") as UnityEngine.TextAsset;
        if (inventory != null)
        {
            foreach (Newtonsoft.Json.Linq.JToken p in Newtonsoft.Json.Linq.JArray.Parse(inventory.text))
            {
                items.Add(new PurchasableItem((string)p["id"], (string)p["name"], (decimal)p["price"], (string)p["currency"]));
            }
        }
        Initialised = items.Count > 0;
        if (onBillerReady != null)
        {
            onBillerReady(Initialised ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
        }
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        int count;
        // Counts exist only in memory and cover purchases made since start-up, whereas Unibill
        // keeps them in its saved transaction records across sessions.
        return item != null && purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
    }

    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        // A store answers half a second later, never inside the call.
        if (answerer == null)
        {
            UnityEngine.GameObject go = new UnityEngine.GameObject("Unibill");
            UnityEngine.Object.DontDestroyOnLoad(go);
            answerer = go.AddComponent<Answerer>();
        }
        answers.Enqueue(new KeyValuePair<float, Action>(UnityEngine.Time.time + 0.5f, delegate { Answer(item); }));
    }

    static readonly Queue<KeyValuePair<float, Action>> answers = new Queue<KeyValuePair<float, Action>>();
    static Answerer answerer;

    class Answerer : UnityEngine.MonoBehaviour
    {
        void Update()
        {
            while (answers.Count > 0 && answers.Peek().Key <= UnityEngine.Time.time)
            {
                answers.Dequeue().Value();
            }
        }
    }

    static void Answer(PurchasableItem item)
    {
        if (!Initialised || !PurchasesSucceed || item == null)
        {
            if (onPurchaseFailed != null)
            {
                PurchaseFailureReason reason = Initialised ? PurchaseFailureReason.BillingUnavailable : PurchaseFailureReason.BillerNotReadyYet;
                onPurchaseFailed(new PurchaseFailedEvent(item, reason, "billing not available"));
            }
            return;
        }
        purchaseCounts[item.Id] = GetPurchaseCount(item) + 1;
        if (onPurchaseCompleteEvent != null)
        {
            string transactionId = Guid.NewGuid().ToString();
            // The receipt is a made-up string rather than one issued by a store.
            onPurchaseCompleteEvent(new PurchaseEvent(item, "test-receipt-" + transactionId, transactionId));
        }
    }

    /// <summary>Closes a purchase with the store; nothing to close here.</summary>
    public static void finishPurchase(string productId, string transactionId)
    {
    }
}
