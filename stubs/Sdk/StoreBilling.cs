// Stand-in for the platform store's in-app billing that the game's IapManager calls, a service that
// is not rebuilt. Nothing is paid: a purchase fails unless a test's own call (Approve) lets the next
// purchase of that product through; a product bought stays owned by the account, so Restore gives
// it back. Purchases need the connection opened. Host.Reset forgets everything.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StoreBilling
{
    static readonly HashSet<string> approved = new HashSet<string>();
    static readonly List<string> owned = new List<string>();

    static StoreBilling() { Host.reset += restart => { approved.Clear(); owned.Clear(); IsOpen = false; }; }

    public static bool IsOpen { get; private set; }

    public static void Open() { IsOpen = true; }

    public static void Close() { IsOpen = false; }

    /// <summary>A test's call: the next purchase of this product is paid.</summary>
    public static void Approve(string productId) { approved.Add(productId); }

    /// <summary>Buys a product; onResult hears whether it was paid.</summary>
    public static void Purchase(string productId, Action<bool> onResult)
    {
        bool paid = IsOpen && approved.Remove(productId);
        if (paid && !owned.Contains(productId)) owned.Add(productId);
        Debug.Log("Purchase " + productId + (paid ? ": paid" : ": not paid"));
        onResult(paid);
    }

    /// <summary>Hands back each product the account owns.</summary>
    public static void Restore(Action<string> onRestored)
    {
        if (!IsOpen) return;
        foreach (string id in owned.ToArray()) onRestored(id);
    }
}
