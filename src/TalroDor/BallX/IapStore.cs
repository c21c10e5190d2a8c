/*
 * Holds a fixed price list of ten ball unlocks and drives the store screen. Awake gives each
 * IAPItem the Inapp at the same position, so the inspector array order must follow the list and
 * can have at most ten entries. BuyItem, called from a tile's button, finds the entry from the
 * button's name. It deducts the price, records the ball through Utils and refreshes that tile and
 * the coin label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace TalroDor.BallX
{
    public class Inapp
    {
        public int Index;
        public int Coin;
        public Inapp(int index, 
            int coin)
        {
            this.Index = index;
            this.Coin = coin;
        }
    }

    public class IapStore : MonoBehaviour
    {
        public IAPItem[] IAPItems;

        public List<Inapp> IAPs =
            new List<Inapp>()
            {
                new Inapp(1, 50),
                new Inapp(2, 50),
                new Inapp(3, 100),
                new Inapp(4, 100),
                new Inapp(5, 100),
                new Inapp(6, 150),
                new Inapp(7, 150),
                new Inapp(8, 150),
                new Inapp(9, 200),
                new Inapp(10, 200)
            };

        public Text CoinText;

        void Awake()
        {
            for (int i = 0; i < IAPItems.Length; i ++)
            {
                IAPItems[i].SetParam(IAPs[i]);
            }
        }

        public void BuyItem(Button item)
        {
            Debug.Log("Buy item");
            // The button's name must be the index digits, such as "3"; int.Parse throws on any
            // other text.
            int _iapIndex = int.Parse(item.name);
            var matchingIAPs = IAPs.Where(x => x.Index == _iapIndex);

            if (matchingIAPs.Count() > 0)
            {
                var iap = matchingIAPs.ElementAt(0);

                // For example, with 150 coins, item 3 at 100 can be bought and leaves 50; with
                // exactly 100 it cannot.
                if (Utils.GetCoins() > iap.Coin)
                {
                    Utils.AddBall(iap.Index);
                    Utils.AddCoins(iap.Coin * -1);
                    Debug.Log("Buy item 2");

                    item.GetComponent<IAPItem>().SetParam(iap);

                    // "#,##" shows 1500 as "1,500", and because # prints no lone zeros, a balance
                    // of 0 gives an empty label.
                    CoinText.text = Utils.GetCoins().ToString("#,##");
                }
            }
        }
    }
}
