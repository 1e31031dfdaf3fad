/*
 * Common interface for a platform store: connect, restore past purchases, buy an item by id, and
 * report connection and restore state.
 */
using UnityEngine;

public abstract class PaymentControlBase : MonoBehaviour {
    protected abstract void Awake();
    public abstract void Connect();
    public abstract void Restore();
    public abstract void Purchase(int itemID);

    public abstract bool isConnected { get; }
    public abstract bool isRestored { get; }
}
