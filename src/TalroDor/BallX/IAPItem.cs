/*
 * Sets up one store tile from an Inapp. It shows the coin price, and it greys out and unlocks the
 * tile when that ball index is already owned. Otherwise it enables the button when the player
 * holds more coins than the price.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace TalroDor.BallX
{
    public class IAPItem : MonoBehaviour
    {

        public Text PriceText;

        private Inapp _iap;

        public void SetParam(Inapp iap)
        {
            _iap = iap;

            PriceText.text = _iap.Coin.ToString();

            if (Utils.ListBall().Contains(_iap.Index))
            {
                this.transform.
                    FindChild("item_bg").GetComponent<Image>().color = new Color(65f/255f, 65f/255f, 65f/255f, 1f);
                this.transform.FindChild("item_lock").gameObject.SetActive(false);
                this.transform.FindChild("item_lock_icon").gameObject.SetActive(false);
                
            }
            else if (_iap.Coin < Utils.GetCoins())
            {
                this.GetComponent<Button>().interactable = true;
                this.transform.FindChild("item_lock_icon").gameObject.SetActive(false);
            }
        }


    }
}
