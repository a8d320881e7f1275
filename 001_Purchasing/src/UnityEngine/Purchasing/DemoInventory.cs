/*
 * Handles a fulfilled product ID by logging only. The gold coin product gets a success message,
 * and any other ID is logged as unrecognized.
 */
using UnityEngine;

namespace UnityEngine.Purchasing
{
    [AddComponentMenu("")]
    public class DemoInventory : MonoBehaviour
    {
        private const string ProductIdGoldCoins = "100.gold.coins";

        public void Fulfill(string productId)
        {
            switch (productId)
            {
                case ProductIdGoldCoins:
                    Debug.Log("You Got Money!");
                    break;
                default:
                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", productId));
                    break;
            }
        }
    }
}
