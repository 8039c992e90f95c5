// Stand-in for the Android billing plugin's AndroidInAppPurchaseManager, BillingResult and
// GooglePurchaseTemplate (Google Play billing is not on this machine). The store answers unpaid:
// Connect reports a successful setup on the next frame, Purchase reports on the next frame a
// result that is not a success. The client is replaceable so that a test can install one that
// answers paid; answers reach the listeners through Report, on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionBillingSetupFinished;

    public static event Action<BillingResult> ActionProductPurchased;

    public static event Action<BillingResult> ActionProductConsumed;

    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    public static IBillingClient Client = new UnpaidClient();

    public static void Report(BillingEvent kind, BillingResult result)
    {
        BillingRunner.Post(() =>
        {
            Action<BillingResult> listeners = kind switch
            {
                BillingEvent.BillingSetupFinished => ActionBillingSetupFinished,
                BillingEvent.ProductPurchased => ActionProductPurchased,
                BillingEvent.ProductConsumed => ActionProductConsumed,
                _ => ActionRetrieveProducsFinished
            };
            listeners?.Invoke(result);
        });
    }
}

public enum BillingEvent
{
    BillingSetupFinished,
    ProductPurchased,
    ProductConsumed,
    RetrieveProducsFinished
}

public interface IBillingClient
{
    bool IsConnected { get; }

    void Connect();

    void Purchase(string sku);

    void Consume(string sku);

    void RetrieveProducDetails();
}

// The default store: nothing is ever paid, so nothing is owned or consumed.
public class UnpaidClient : IBillingClient
{
    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        AndroidInAppPurchaseManager.Report(BillingEvent.BillingSetupFinished, new BillingResult(BillingResult.OK, "Setup successful.", null));
    }

    public void Purchase(string sku)
    {
        AndroidInAppPurchaseManager.Report(BillingEvent.ProductPurchased, new BillingResult(BillingResult.USER_CANCELED, "Not paid.", new GooglePurchaseTemplate { SKU = sku }));
    }

    public void Consume(string sku)
    {
        AndroidInAppPurchaseManager.Report(BillingEvent.ProductConsumed, new BillingResult(BillingResult.ITEM_NOT_OWNED, "Item not owned.", new GooglePurchaseTemplate { SKU = sku }));
    }

    public void RetrieveProducDetails()
    {
        AndroidInAppPurchaseManager.Report(BillingEvent.RetrieveProducsFinished, new BillingResult(BillingResult.OK, "No purchases.", null));
    }
}

public class BillingResult
{
    public const int OK = 0;
    public const int USER_CANCELED = 1;
    public const int ITEM_NOT_OWNED = 8;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }

    public int Response { get; private set; }

    public string Message { get; private set; }

    public GooglePurchaseTemplate Purchase { get; private set; }

    public bool IsSuccess
    {
        get { return Response == OK; }
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

// A hidden runner kept across scene loads that delivers the store's answers on the next frame.
internal class BillingRunner : MonoBehaviour
{
    private static BillingRunner s_instance;
    private static readonly List<KeyValuePair<int, Action>> s_queue = new List<KeyValuePair<int, Action>>();

    public static void Post(Action action)
    {
        if (s_instance == null)
        {
            // A new runner means a new world (the first use, or after the engine was reset).
            s_queue.Clear();
            GameObject go = new GameObject("BillingRunner");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<BillingRunner>();
        }
        s_queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    private void Update()
    {
        int now = Time.frameCount;
        while (s_queue.Count > 0 && s_queue[0].Key < now)
        {
            Action action = s_queue[0].Value;
            s_queue.RemoveAt(0);
            action();
        }
    }
}
