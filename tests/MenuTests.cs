/*
 * Drives the menu's shop, pop-ups and ads by calling the handlers their buttons call, then reads
 * back coins, owned balls, saved keys, UI fields and the text captured in Printed. Rewards paid on
 * return from another app are triggered with Scene.LeaveAndComeBack, so those tests click, leave
 * and come back before checking coins. Opened links and sounds leave no other trace here, so they
 * are checked as lines of printed text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TalroDor.BallX.Tests
{
    public class MenuTests : SceneTest
    {
        /// <summary>
        /// Tiles are found by their GameObject name, the ball number as a string; First throws if
        /// no tile has that name.
        /// </summary>
        static Button Tile(IapStore shop, string index)
        {
            return shop.IAPItems.First(item => item.name == index).GetComponent<Button>();
        }

        /// <summary>
        /// Reads activeSelf, so a child counts as shown even when a parent is inactive.
        /// </summary>
        static bool Shows(IapStore shop, string index, string part)
        {
            return Tile(shop, index).transform.FindChild(part).gameObject.activeSelf;
        }

        [Fact]
        public void BuyingABallSpendsItsPriceAndRedrawsTheTile()
        {
            var menu = Scene.BuildMenu();
            Utils.AddCoins(120);
            var shop = Scene.BuildShop(menu);
            Assert.True(Tile(shop, "1").interactable);
            Assert.False(Shows(shop, "1", "item_lock_icon"));

            shop.BuyItem(Tile(shop, "1"));

            // 120 coins less the 50 that ball 1 costs leaves 70, and the menu's coin label must be
            // redrawn to match.
            Assert.Equal(70, Utils.GetCoins());
            Assert.Equal("70", menu.Coins.text);
            Assert.Equal(new[] { 1 }, Utils.ListBall());
            Assert.False(Shows(shop, "1", "item_lock"));
            // An owned tile's background is expected to turn dark grey, each channel 65 of 255.
            Assert.Equal(new Color(65f / 255f, 65f / 255f, 65f / 255f), Tile(shop, "1").transform.FindChild("item_bg").GetComponent<Image>().color);
        }

        [Fact]
        public void NoBallIsBoughtWithoutMoreCoinsThanItsPriceAndAnOwnedTileLooksOwned()
        {
            var menu = Scene.BuildMenu();
            Utils.AddCoins(100);
            Utils.AddBall(2);
            var shop = Scene.BuildShop(menu);
            // 100 coins do not open ball 3, so its tile is disabled and shows the lock icon.
            Assert.False(Tile(shop, "3").interactable);
            Assert.True(Shows(shop, "3", "item_lock_icon"));
            // Ball 2 is already owned: its tile is disabled too, but without the lock.
            Assert.False(Tile(shop, "2").interactable);
            Assert.False(Shows(shop, "2", "item_lock"));

            // Calling BuyItem directly skips the disabled button, so this checks that the shop
            // itself refuses: coins and owned balls stay as they were.
            shop.BuyItem(Tile(shop, "3"));

            Assert.Equal(100, Utils.GetCoins());
            Assert.Equal(new[] { 2 }, Utils.ListBall());
            Assert.True(Shows(shop, "3", "item_lock"));
        }

        [Fact]
        public void RatingTheGameMarksItRatedAndPaysFiftyCoinsOnComingBack()
        {
            var menu = Scene.BuildMenu();
            menu.Rate.Show();
            Assert.True(menu.Rate.gameObject.activeSelf);

            // The stub's OpenURL only prints the address, which is how the test sees the store
            // link opened.
            menu.Rate.Rate_Click();
            Assert.Contains("Open URL " + Constant.RATE_APP_URL, Printed.ToString());
            // The 50 coins and the bonus sound are expected only once the player has left for the
            // store and come back.
            Scene.LeaveAndComeBack();

            Assert.True(SettingController.RATED);
            Assert.False(menu.Rate.gameObject.activeSelf);
            Assert.Equal(50, Utils.GetCoins());
            Assert.Equal("50", menu.Coins.text);
            Assert.Contains("Sound: bonus", Printed.ToString());

            // Showing it again after rating and coming back pays nothing more, and the pop-up is
            // left on screen.
            menu.Rate.Show();
            Scene.LeaveAndComeBack();
            Assert.Equal(50, Utils.GetCoins());
            Assert.True(menu.Rate.gameObject.activeSelf);
        }

        [Fact]
        public void APopUpWaitsWhileAnotherIsShownAndCancelHidesIt()
        {
            var menu = Scene.BuildMenu();
            menu.Rate.Show();
            // Show runs as a coroutine; with the rating pop-up already up it must only mark itself
            // as waiting and stay hidden.
            menu.MoreApp.StartCoroutine(menu.MoreApp.Show());

            Assert.True(menu.MoreApp.WAIT_TO_SHOW);
            Assert.False(menu.MoreApp.gameObject.activeSelf);

            menu.Rate.Cancel_Click();
            Assert.False(menu.Rate.gameObject.activeSelf);
            Assert.False(Constant.WAIT_POPUP);
        }

        [Fact]
        public void TheMoreAppPopUpShowsAnAppAndPaysFiftyCoinsAfterItsStorePage()
        {
            var menu = Scene.BuildMenu();
            menu.MoreApp.StartCoroutine(menu.MoreApp.Show());

            Assert.True(menu.MoreApp.gameObject.activeSelf);
            Assert.Equal("Pipe Flow", menu.MoreApp.Title.text);
            Assert.Equal("(1520)", menu.MoreApp.RateNumber.text);
            var sprites = menu.MoreApp.StarSprites;
            // StarSprites[0] is the full star; four full stars are followed by one drawn with the
            // second sprite.
            Assert.Equal(new[] { sprites[0], sprites[0], sprites[0], sprites[0], sprites[1] }, menu.MoreApp.Stars.Select(star => star.sprite));
            // Only the first four bytes are compared, the PNG file signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, ((Texture2D)menu.MoreApp.Logo.texture).bytes.Take(4));

            // The 50 coins arrive only after coming back, and 201 is then saved under
            // INSTALL_APP_KEY2.
            menu.MoreApp.Download_Click();
            Assert.Contains("Open URL http://www.studio.example/games/pipe-flow", Printed.ToString());
            Scene.LeaveAndComeBack();

            Assert.False(menu.MoreApp.gameObject.activeSelf);
            Assert.Equal(50, Utils.GetCoins());
            Assert.Equal("201", PlayerPrefs.GetString("INSTALL_APP_KEY2"));

            // Shown again, the pop-up offers the next app; leaving without a download neither pays
            // nor changes the saved key.
            menu.MoreApp.StartCoroutine(menu.MoreApp.Show());
            Assert.Equal("Color Stack", menu.MoreApp.Title.text);
            Scene.LeaveAndComeBack();
            Assert.Equal(50, Utils.GetCoins());
            Assert.Equal("201", PlayerPrefs.GetString("INSTALL_APP_KEY2"));
            menu.MoreApp.Cancel_Click();
            Assert.False(menu.MoreApp.gameObject.activeSelf);
        }

        [Fact]
        public void StarsStopAtTheFirstOneBelowAQuarter()
        {
            // Seeding the key with 201 makes the pop-up skip Pipe Flow, as after the download
            // above, and offer the app with 87 ratings.
            PlayerPrefs.SetString("INSTALL_APP_KEY2", "201");
            var menu = Scene.BuildMenu();
            menu.MoreApp.StartCoroutine(menu.MoreApp.Show());

            var full = menu.MoreApp.StarSprites[0];
            Assert.Equal("(87)", menu.MoreApp.RateNumber.text);
            // The two stars after the third get no sprite at all rather than StarSprites[1].
            Assert.Equal(new[] { full, full, full, null, null }, menu.MoreApp.Stars.Select(star => star.sprite));
        }

        [Fact]
        public void AReplyWithoutAnAppShowsNothing()
        {
            PlayerPrefs.SetString("INSTALL_APP_KEY2", "201,202");
            var menu = Scene.BuildMenu();
            menu.MoreApp.StartCoroutine(menu.MoreApp.Show());

            Assert.False(menu.MoreApp.gameObject.activeSelf);
            // Title.text stays null because the stub Text starts null and nothing sets it.
            Assert.Null(menu.MoreApp.Title.text);
            Assert.False(Constant.WAIT_POPUP);
        }

        [Fact]
        public void AMessagePopUpShowsItsMessageUntilClosed()
        {
            var menu = Scene.BuildMenu();
            menu.Message.ShowPopup("Level complete");
            Assert.Equal("Level complete", menu.Message.Message.text);
            Assert.True(menu.Message.gameObject.activeSelf);

            menu.Message.CloseButton_Click();
            Assert.False(menu.Message.gameObject.activeSelf);
            Assert.Contains("Message pop-up animates \"hide\"", Printed.ToString());
        }

        [Fact]
        public void AdsShowTheNativeBannerOnATallScreenAndPayTheReward()
        {
            var menu = Scene.BuildMenu();
            Assert.True(Constant.LOADED_AD);
            int rewards = 0;
            menu.Ads.RewardedCallback = () => rewards++;

            menu.Ads.RequestRewardBasedVideo();
            // HasReward is true once a video is requested and false again after it has been shown
            // and paid.
            Assert.True(menu.Ads.HasReward());
            menu.Ads.ShowRewardedVideo();
            Assert.Equal(1, rewards);
            Assert.False(menu.Ads.HasReward());

            menu.Ads.RequestAdStatic();
            menu.Ads.ShowAdStatic();
            // Clearing the scene must also hide the native banner, as the last printed line
            // checks.
            Scene.Clear();

            var printed = Printed.ToString();
            Assert.Contains("NativeExpressAdView ca-app-pub-0000000000000000/0000000001 shown", printed);
            Assert.Contains("InterstitialAd ca-app-pub-0000000000000000/0000000003 shown", printed);
            Assert.Contains("NativeExpressAdView ca-app-pub-0000000000000000/0000000001 hidden", printed);
            Assert.DoesNotContain("BannerView", printed);
        }

        [Fact]
        public void AScreenBelow1920PixelsGetsTheBanner()
        {
            // One pixel below the 1920 that SceneTest restores switches to the plain banner.
            Screen.height = 1919;
            Scene.BuildMenu();

            Assert.True(Constant.LOADED_AD);
            Assert.Contains("BannerView ca-app-pub-0000000000000000/0000000002 shown", Printed.ToString());
            Assert.DoesNotContain("NativeExpressAdView", Printed.ToString());
        }
    }
}
