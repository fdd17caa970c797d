// Stand-in for Unity IAP (UnityEngine.Purchasing): the component that hears the store's purchase answers.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class IAPListener : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        protected void OnEnable() => CodelessIAPStoreListener.Instance.AddListener(this);

        protected void OnDisable() => CodelessIAPStoreListener.RemoveListener(this);
    }
}
