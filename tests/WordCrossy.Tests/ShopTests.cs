// Tests for the shop, in-app purchases, promotions, subscription and piggy bank. Billing
// answers unpaid; a test sets PayCalls.AnswerPaid itself to prove the crediting.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using Xunit;

namespace WordCrossy.Tests
{
    public class ShopTests
    {
        static T Shown<T>() where T : Dialog => DialogController.instance.current as T;

        static void Click(GameHost host, Component target)
        {
            Assert.True(PointerInput.Click(target.gameObject));
            host.Wait(1);
        }

        /// <summary>A returning player (level 2) opens the shop with the Map's shop button.</summary>
        static GameHost OpenShop()
        {
            var host = Game.Map(1);
            Assert.True(host.Click("ShopButton"));
            host.Wait(1);
            return host;
        }

        /// <summary>
        /// The Map's shop button opens the shop listing the business config's store, each row at its store price; a
        /// coin pack's click charges the pay SDK, which answers unpaid ("0,1"): nothing changes. With a paid answer the
        /// remove-ads item's click credits it (ads go off), and so does a click on the second coin pack by the name look
        /// shows for it (ShopNormalItem(Clone)#2). The shop button clears the no-ads sale badge (kept from an earlier level).
        /// </summary>
        [Fact]
        public void ShopListsTheStoreAndCreditsOnlyAPaidAnswer() => Sandbox.Run(() =>
        {
            var logs = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (message, stack, type) => logs.Add(message);
            CPlayerPrefs.SetBool("ShowNoAdsSale", true);
            var host = OpenShop();
            Assert.False(Game.Data.ShopData.ShowNoAdsSale);
            Assert.False(AdsOnSaleIconCtrl.instance.saleIcon.enabled);
            var rows = UnityEngine.Object.FindObjectsOfType<ShopBaseItem>();
            Assert.Equal(new[] { "74", "75", "76", "77", "78", "80", "86", "87", "83" }, rows.Select(r => r.iapItem.id));
            Assert.Equal(new[] { "500", "1800", "6500" }, rows.OfType<ShopNormalItem>().Select(r => r.textCoins.text));
            Assert.Equal("1200", ((ShopSaleItem)rows[4]).textCoins.text);
            Assert.Equal(new[] { "$0.99", "$2.99", "$8.99", "$2.99", "$1.99", "$3.99", "$1.99", "$2.99" }, rows.SkipLast(1).Select(r => r.textPrice.text));
            Assert.Equal("$4.99/week", ((ShopSubscriptionItem)rows[8]).m_textPrice.text);
            int coins = Game.Coins;
            int ads = UnityCallAug.Calls.Count(c => c.StartsWith("showFullAd"));
            AppFacade.Instance.GetAdManager().ShowInterstitialIgnoreCondition("complete");
            Assert.Equal(ads + 1, UnityCallAug.Calls.Count(c => c.StartsWith("showFullAd")));

            Click(host, rows[0]);
            Assert.Equal("doCharge 1", PayCalls.Calls.Last());
            Assert.Contains("+++AdPayCallback handleResult: 0,1", logs);
            Assert.Equal(coins, Game.Coins);
            Assert.Empty(Game.Data.ShopData.PurchasedItems);
            Assert.False(Game.Data.PlayerData.IsBuy);
            Assert.Equal(0, PlayerPrefs.GetInt("AdFree", 0));

            PayCalls.AnswerPaid = true;
            Click(host, rows[3]);
            Assert.Equal("doCharge 4", PayCalls.Calls.Last());
            Assert.Equal(coins + 300, Game.Coins);
            AppFacade.Instance.GetAdManager().ShowInterstitialIgnoreCondition("complete");
            Assert.Equal(ads + 1, UnityCallAug.Calls.Count(c => c.StartsWith("showFullAd")));
            Assert.True(host.Click("ShopNormalItem(Clone)#2"));
            host.Wait(1);
            Assert.Equal("doCharge 2", PayCalls.Calls.Last());
            Assert.Equal(coins + 2100, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>The settings' restore button with nothing bought restores nothing (Google Play restores at the store's start).</summary>
        [Fact]
        public void RestoreWithNothingBoughtRestoresNothing() => Sandbox.Run(() =>
        {
            var host = Game.Map(1, signSeen: true);
            int coins = Game.Coins;
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.True(host.Click("RestoreButton"));
            host.Wait(1);
            Assert.Equal(coins, Game.Coins);
            Assert.False(Game.Data.PlayerData.IsRemoveAd);
            Assert.Empty(Game.Data.ShopData.PurchasedItems);
            Game.NoExceptions();
        });

        /// <summary>
        /// At the offers' begin level (9) Login shows the first offer of iapPopupOrder (78, the sale pack) and counts
        /// the view; buying it is charged and answers unpaid.
        /// </summary>
        [Fact]
        public void PromotionOpensAtTheBeginLevel() => Sandbox.Run(() =>
        {
            Game.Returning(8);
            var host = Game.Start("Login");
            Game.RunUntil(() => Shown<PromoteDialog>() != null);
            host.Wait(1);
            var offer = Shown<PromoteDialog>();
            Assert.Equal(DialogType.PromotionNormal, offer.dialogType);
            var item = (ShopSaleItem)offer.promotionItem;
            Assert.Equal("78", item.iapItem.id);
            Assert.Equal("1200", item.textCoins.text);
            Assert.Equal(1, Game.Data.ShopData.PromotePopupTimes);
            int coins = Game.Coins;
            Click(host, item);
            Assert.Equal("doCharge 5", PayCalls.Calls.Last());
            Assert.Equal(coins, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>
        /// The order's later slots, at the begin level, open the no-ads offer (80, its remove-ads extras shown), the
        /// half-price-hint offer (86) and the free-hint offer (87); buying is charged and answers unpaid: no coins, no ad
        /// removal, no hint time.
        /// </summary>
        [Fact]
        public void NoAdsHalfHintAndFreeHintOffers()
        {
            Sandbox.Run(() => Offer(2, DialogType.PromotionNoAds, "80", "doCharge 7"));
            Sandbox.Run(() => Offer(3, DialogType.PromotionHalfHint, "86", "doCharge 13"));
            Sandbox.Run(() => Offer(4, DialogType.PromotionFreeHint, "87", "doCharge 14"));
        }

        static void Offer(int progress, DialogType type, string id, string charge)
        {
            CPlayerPrefs.SetInt("P_PopupProgress", progress);
            Game.Returning(8);
            var host = Game.Start("Login");
            Game.RunUntil(() => Shown<PromoteDialog>() != null);
            host.Wait(1);
            var offer = Shown<PromoteDialog>();
            Assert.Equal(type, offer.dialogType);
            Assert.Equal(id, offer.promotionItem.iapItem.id);
            Assert.Equal(type != DialogType.PromotionNoAds, offer.promotionItem.isRemoveAds);
            int coins = Game.Coins;
            Click(host, offer.promotionItem);
            Assert.Equal(charge, PayCalls.Calls.Last());
            Assert.Equal(coins, Game.Coins);
            Assert.Equal(0, PlayerPrefs.GetInt("AdFree", 0));
            Assert.Equal((0, 0), (Game.Data.ShopData.PurchaseHalfHourTimes, Game.Data.ShopData.PurchaseOneHourTimes));
            Game.NoExceptions();
        }

        /// <summary>
        /// The order's next slot (-1) opens the limited sale (the default offer 79), which starts its 24-hour clock;
        /// a level shows it again, and once it is closed there, the level's sale button shows the clock and opens it again.
        /// </summary>
        [Fact]
        public void LimitSaleStartsItsClock() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetInt("P_PopupProgress", 1);
            Game.Returning(8);
            var host = Game.Start("Login");
            Game.RunUntil(() => Shown<LimitSaleDialog>() != null);
            host.Wait(1);
            Assert.Equal("79", Shown<LimitSaleDialog>().promotionItem.iapItem.id);
            Assert.True(Game.Data.ShopData.LimitSaleIsActive);
            int left = PromoteController.Instance.limitSaleRemainingTime;
            Assert.InRange(left, 24 * 3600 - 5, 24 * 3600);
            host.Wait(3);
            Assert.Equal(left - 3, PromoteController.Instance.limitSaleRemainingTime);

            Assert.True(host.Click("CloseButton"));
            CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", 1);
            Game.ToMap(host);
            host.Wait(2);
            Assert.True(host.Click("Level9"));
            Game.RunUntil(() => Game.Scene == "PlayScene" && Shown<LimitSaleDialog>() != null);
            host.Wait(1);
            Assert.True(host.Click("CloseButton"));
            Assert.Null(Shown<LimitSaleDialog>());
            Assert.StartsWith("23:59:", host.Find("shopButtonLimitSale/clockText/textClock").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(host.Click("shopButtonLimitSale"));
            Assert.Equal("79", Shown<LimitSaleDialog>().promotionItem.iapItem.id);
            Game.NoExceptions();
        });

        /// <summary>
        /// The shop's subscription row with a paid answer (pay id 10) credits its coins and hints, halves the
        /// multi-hint cost and grants the subscriber's first multi-hint.
        /// </summary>
        [Fact]
        public void SubscriptionBoughtInTheShop() => Sandbox.Run(() =>
        {
            var host = OpenShop();
            var row = UnityEngine.Object.FindObjectOfType<ShopSubscriptionItem>();
            int coins = Game.Coins, multi = Game.Data.SkillData.MultiHintRemainCount, cost = Game.Data.SkillData.MultiHintCost;
            PayCalls.AnswerPaid = true;
            Click(host, row);
            Assert.Equal("doCharge 10", PayCalls.Calls.Last());
            Assert.True(Game.Data.PlayerData.IsSubscription);
            Assert.Equal(coins + 500, Game.Coins);
            Assert.Equal(multi + 2 + 1, Game.Data.SkillData.MultiHintRemainCount);
            Assert.Equal(cost / 2, Game.Data.SkillData.MultiHintCost);
            Assert.Equal(1, Game.Data.SkillData.SubscriptionMultiHintCount);
            Game.NoExceptions();
        });

        /// <summary>A subscriber whose multi-hint was used 7 hours ago gets the next one when Login first loads (every 6 hours).</summary>
        [Fact]
        public void SubscriberGetsAMultiHintAfterSixHours() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetBool("Player_Subscription", true);
            CPlayerPrefs.SetString("sub_multihint_begin_time", DateTime.Now.AddHours(-7).ToString());
            Game.Returning(1);
            Game.Start("Login");
            Assert.Equal(1, Game.Data.SkillData.SubscriptionMultiHintCount);
            Assert.Equal(1, Game.Data.SkillData.MultiHintRemainCount);
            Game.NoExceptions();
        });

        /// <summary>A store subscription the store no longer holds a receipt for expires when the store starts: the privileges go.</summary>
        [Fact]
        public void SubscriptionExpiresWithoutAReceipt() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetBool("Player_Subscription", true);
            CPlayerPrefs.SetString("SubscriptionItem", "GPA.0000-0000");
            CPlayerPrefs.SetInt("multihint_cost", 140);
            Game.Returning(1);
            Game.Start("Login");
            Assert.False(Game.Data.PlayerData.IsSubscription);
            Assert.Equal(280, Game.Data.SkillData.MultiHintCost);
            Assert.Equal("", Game.Data.ShopData.SubscriptionItems);
            Game.NoExceptions();
        });

        /// <summary>
        /// Level 13's load turns the piggy bank on and shows it; winning the level pours its flowers into the
        /// bank (coinaccumulation 2 per flower, at most 200). Past piggybankadjustcoins (1500; 1499 before) the bank then
        /// offers itself (PiggyBankWinDialog), at once on a click on the account dialog's mask; the win's Next and video
        /// icon wait for the offer's close.
        /// </summary>
        [Fact]
        public void PiggyBankFillsOnAWinFromLevel13() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetInt("pb_currency", 1499);
            var host = Game.Continue(0, 1);
            Game.RunUntil(() => Shown<PiggyBankDialog>() != null);
            PiggyBankData bank = Game.Data.PiggyBankData;
            Assert.True(bank.IsActive);
            Assert.True(host.Click("CloseButton"));
            Game.Win(host);
            Game.RunUntil(() => Shown<PiggyBankAccountDialog>() != null && bank.CurrencyBalance > 1499, 10);
            Assert.True(host.Click("MaskButton"));
            Assert.Equal(DialogType.PiggyBankWinDialog, Shown<PiggyBankDialog>()?.dialogType);
            host.Wait(1);
            Assert.True(bank.FlowerScore > 0);
            Assert.Equal(1499 + Math.Min(bank.FlowerScore * 2, 200), bank.CurrencyBalance);
            Assert.False(host.Click("Btn_Next"));
            Assert.Null(UnityCallAug.VideoIcon);
            Assert.True(host.Click("CloseButton"));
            host.Wait(1);
            Assert.NotNull(UnityCallAug.VideoIcon);
            Assert.True(host.Click("Btn_Next"));
            Game.RunUntil(() => Game.Level?.levelName.text == "LEVEL 14");
            Game.NoExceptions();
        });

        /// <summary>
        /// The first free claim needs a full bank (3000); it pays the bank out and the next claim waits the
        /// second cooldown (172800 s) from the server's time.
        /// </summary>
        [Fact]
        public void PiggyBankClaimNeedsAFullBankThenWaits() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetBool("pb_active", true);
            CPlayerPrefs.SetInt("pb_currency", 2999);
            var host = Game.Map(1);
            PiggyBankData bank = Game.Data.PiggyBankData;
            Assert.True(host.Click("PiggyBankButton"));
            host.Wait(1);
            var claim = (ShopPiggyBankClaimItem)Shown<PiggyBankDialog>().claimItem;
            Assert.False(claim.claimButton.interactable);
            Assert.True(host.Click("CloseButton"));
            host.Wait(1);

            bank.CurrencyBalance = 3000;
            int coins = Game.Coins;
            Assert.True(host.Click("PiggyBankButton"));
            host.Wait(1);
            claim = (ShopPiggyBankClaimItem)Shown<PiggyBankDialog>().claimItem;
            Assert.True(claim.claimButton.interactable);
            Click(host, claim.claimButton);
            host.Wait(2);
            Assert.Equal(coins + 3000, Game.Coins);
            Assert.Equal(0, bank.CurrencyBalance);
            Assert.Equal(1, bank.FreeClaimTimes);
            Assert.True(claim.textClock.gameObject.activeSelf);
            Assert.StartsWith("47:59:", claim.textClock.text);
            Assert.False(claim.claimObject.activeSelf);
            Game.NoExceptions();
        });
    }
}
