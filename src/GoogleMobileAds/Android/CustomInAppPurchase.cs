/*
 * Wraps a Java-side purchase object, reading the product ID and recording the player's resolution
 * by calling its Java methods through JNI.
 */
using UnityEngine;

namespace GoogleMobileAds.Android
{
    internal class CustomInAppPurchase : GoogleMobileAds.Api.ICustomInAppPurchase
    {
        private AndroidJavaObject purchase;

        public CustomInAppPurchase(AndroidJavaObject purchase)
        {
            this.purchase = purchase;
        }

        public string ProductId
        {
            get
            {
                return this.purchase.Call<string>("getProductId");
            }
        }

        public void RecordResolution(GoogleMobileAds.Api.PurchaseResolutionType resolution)
        {
            // The enum is passed as its integer value, so its numbering must match what the Java
            // method expects.
            this.purchase.Call("recordResolution", (int)resolution);
        }
    }
}
