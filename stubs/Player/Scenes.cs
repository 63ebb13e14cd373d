// The scene and prefab files the build lacks, as the start holds them: each scene's root objects and scripts, and the
// buttons and child objects those files wired up (added when a scene loads or a prefab is made).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameHost
{
    /// <summary>The scene table: root objects and their scripts (by name; scripts not in the build are skipped when the scene loads).</summary>
    public void RegisterScenes()
    {
        string[] hints = { "SkillManager", "NormalHint", "SpecificHint", "MultiHint", "ComboManager", "ObjectPool" };
        string[] audio = { "Sound", "Music", "Camera" }; // with the scene's camera
        SceneManager.RegisterScene("SplashScene", Roots("Skip", "LogoSwitch"));
        SceneManager.RegisterScene("Init", Roots("StartApp", "Main", "LoginBgController", "StaticUI", "ConsoleManager")
            .Append(Root("DialogController", "PromoteController", "PurchedController", "AppConnectSer")).Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("Login", Roots("LoginSceneController", "LoginSceneAdapt", "SettingButtonScript", "AdjustLoginUI", "AdsOnSaleIconCtrl", "DailyGiftButton").Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("Map", Roots("MapView", "MapWorld", "MapSidebar", "MapSlideButton", "MapActivityCanvas")
            .Append(Root("MapDailySlider", "DailySelectController")).Concat(Roots("MapPiggyBankButton", "MapSceneAdapt", "BackgroundChanger", "AdjustMapUI", "PushLogic", "AdsOnSaleIconCtrl", "TestButterFly")).Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("PlayScene", Roots(hints).Prepend(Root("LevelMaster", "ClassicGame"))
            .Concat(Roots("GameAniComp", "ScorePack", "ExtraWordComponent", "FenbeTor.WinDialog", "FenbeTor.UserGuid", "CellPool", "PlaySceneAdapt", "BackgroundChanger", "AdsOnSaleIconCtrl", "AdjustPlaceScene")).Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("DailyGameScene", Roots(hints).Prepend(Root("LevelMaster", "DailyGame"))
            .Concat(Roots("DailyProgressBar", "FenbeTor.DailyWinDialog", "GameAniComp", "ScorePack", "FenbeTor.UserGuid", "CellPool", "AdsOnSaleIconCtrl")).Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("ButterFlyGameScene", Roots(hints).Prepend(Root("LevelMaster", "ButterFlyGame"))
            .Concat(Roots("ItemPool", "GameAniComp", "ScorePack", "FenbeTor.UserGuid", "CellPool")).Concat(Roots(audio)).ToArray());
        SceneManager.sceneLoaded += (scene, mode) => Wire(scene.name);
        Resources.PrefabMade += WireShop;
        SceneManager.sceneLoaded += (scene, mode) => WireSettingsAndAds(scene.name);
        Resources.PrefabMade += WireAdsAndGifts;
        SceneManager.sceneLoaded += (scene, mode) => WireSocial(scene.name);
        Resources.PrefabMade += WireSocial;
        Resources.PrefabMade += WireQuit;
        SceneManager.sceneLoaded += (scene, mode) => WireHints(scene.name);
        Resources.PrefabMade += WireHints;
        SceneManager.sceneLoaded += (scene, mode) => WireModes(scene.name);
        Resources.PrefabMade += WireModes;
        Resources.PrefabMade += WireMap;
        Resources.PrefabScripts["PromoteVideoDialog"] = "RewardVideoDialog";
        Resources.PrefabScripts["FBSignInDialog"] = "Dialog";
        Resources.PrefabScripts["PiggyBankWinDialog"] = "PiggyBankDialog";
    }

    /// <summary>
    /// The daily puzzle's scene beyond the table: the win dialog saved hidden with its Next button, stars and coin; the
    /// butterfly prefab; the progress bar's three stars and the catch's target; the score flower's flight path; the daily
    /// word guides. The Map's daily calendar on the sliding panel: date texts, the play button on its backing image, today's
    /// stars, the star total, the 30 stones (each a button with a text and an image), exit, help, last and next month; the
    /// panel's guide; the butterfly test button.
    /// </summary>
    static void WireModes(string scene)
    {
        if (scene == "DailyGameScene")
        {
            var game = UnityEngine.Object.FindObjectOfType<DailyGame>();
            game.ButterflyGameObject = Resources.Load<GameObject>("Flower");
            FenbeTor.DailyWinDialog win = game.dailyWinDialog;
            win.gameObject.SetActive(false);
            win.stars = Enumerable.Range(0, 3).Select(i => AddChild(win.transform, "Star" + i).AddComponent<UnityEngine.UI.Image>()).ToArray();
            win.rubyFly = Resources.Load<GameObject>("RubyFly");
            OnClick(win.dailyNextButton.gameObject, win.NextButton);
            var bar = game._dailyProgressComp;
            bar.stars = Enumerable.Range(0, 3).Select(i => AddChild(bar.transform, "Star" + i).AddComponent<UnityEngine.UI.Image>()).ToArray();
            bar.starts_bac = Enumerable.Range(0, 3).Select(i => AddChild(bar.transform, "StarBack" + i).AddComponent<UnityEngine.UI.Image>()).ToArray();
            foreach (var star in bar.stars.Concat(win.stars))
            {
                star.gameObject.SetActive(false);
            }
            AddChild(bar.DailyGameObject.transform, "CenterPoint");
            ObjectPool.instance.cellPrefab.letterText.gameObject.AddComponent<Animator>();
            var score = UnityEngine.Object.FindObjectOfType<ScorePack>();
            score.path.wps.AddRange(new[] { Vector3.zero, Vector3.zero, Vector3.zero });
            score._flyFlowerPool.flyFlowerListPrefab.AddComponent<SpriteRenderer>();
            var guide = UnityEngine.Object.FindObjectOfType<FenbeTor.UserGuid>();
            guide._pan = game._pan;
            Guide<DailyWordGuide>(guide.DailyWord).text = AddChild(guide.DailyWord.transform, "text").AddComponent<UnityEngine.UI.Text>();
            Guide<NoviceGuide>(guide.DailyMore);
        }
        else if (scene == "Map")
        {
            // The calendar lives on the panel's content (kept off-screen until the panel slides in).
            var slider = UnityEngine.Object.FindObjectOfType<MapDailySlider>();
            var calendar = slider.GetComponent<DailySelectController>();
            var play = AddChild(slider.content, "PlayButtonBack").AddComponent<UnityEngine.UI.Image>();
            calendar.PlayButtonGameObject.transform.SetParent(play.transform, false);
            OnClick(calendar.PlayButtonGameObject, calendar.PlayClick);
            foreach (Component part in new Component[] { calendar.exitButton, calendar.monthNameText, calendar.TodayGameObject, calendar.StoneUnlockToast,
                calendar.textcontent.transform, calendar.Imagecontent.transform, calendar.StoneGameObject.transform, calendar.curser.transform })
            {
                part.transform.SetParent(slider.content, false);
            }
            calendar.exitButton.onClick.AddListener(slider.CloseDailyPanel);
            // The star total beside its star image (the target of today's stars flying in).
            var total = AddChild(slider.content, "AllStars").transform;
            calendar.AllstarsText.transform.SetParent(total, false);
            calendar.AllstarsText.text = "0";
            AddChild(total, "Image");
            for (int i = 0; i < calendar.starsTransform.Length; i++)
            {
                AddChild(calendar.textcontent.transform, "Date" + i).AddComponent<UnityEngine.UI.Text>();
            }
            calendar.TodayGameObject.gameObject.AddComponent<MapDailyTodayStars>().stars = Enumerable.Range(0, 3).Select(i => AddChild(calendar.TodayGameObject.transform, "TodayStar" + i)).ToArray();
            for (int i = 1; i <= 3; i++)
            {
                AddChild(calendar.TodayGameObject.transform, "pos" + i);
            }
            calendar.StoneUnlockToast.alpha = 0;
            for (int i = 0; i < 30; i++)
            {
                int stone = i;
                var go = AddChild(calendar.StoneGameObject.transform, "Stone" + i);
                AddChild(go.transform, "Text").AddComponent<UnityEngine.UI.Text>();
                AddChild(go.transform, "Image").AddComponent<UnityEngine.UI.Image>();
                OnClick(go, () => calendar.ClickStone(stone));
            }
            Button(slider.content, "DailyHelpButton", slider.ClickHelp);
            Button(slider.content, "LastMonthButton", calendar.LastMonth);
            Button(slider.content, "NextMonthButton", calendar.NestMonth);
            // The daily panel's guide, saved hidden: its click closes it and lets the activity panels open again.
            var dailyGuide = slider.MapDailyGuid.AddComponent<MapDailyGuid>();
            dailyGuide.gameObject.SetActive(false);
            OnClick(dailyGuide.gameObject, () =>
            {
                dailyGuide.MapDailyGuidClose();
                dailyGuide.MapDailyGuidCloseShowActivity();
            });
            // The butterfly mode's only entry, a test button.
            var butterfly = UnityEngine.Object.FindObjectOfType<TestButterFly>();
            OnClick(butterfly.gameObject, butterfly.EnterButterFlyMode);
        }
    }

    /// <summary>The daily entry of the Map's event panel (its prefab beyond the script): a button that opens the daily panel.</summary>
    static void WireModes(GameObject prefab)
    {
        if (prefab.GetComponent<DailyItem>() is DailyItem item)
        {
            OnClick(prefab, item.Go);
        }
    }

    /// <summary>
    /// The Map's prefabs beyond their script: a sub-world button's animated object with its collider; the new sub-world
    /// guide is a button; the coin and combo panels' rule buttons and close, the coin panel's Go; the close of the rule and
    /// reward dialogs, the sign-in's gift dialogs and help, and the calendar stone's dialog.
    /// </summary>
    static void WireMap(GameObject prefab)
    {
        switch (prefab.GetComponent<MonoBehaviour>())
        {
            case MapSubWorldButton subWorld:
                subWorld.animator = AddChild(prefab.transform, "animator").AddComponent<Animator>();
                subWorld.animator.gameObject.AddComponent<BoxCollider>();
                break;
            case SubGuideScript guide:
                OnClick(prefab, guide.OnClick);
                break;
            case CoinsPanel coins:
                Button(coins, "RuleButton", coins.ClickDes);
                Button(coins, "GoButton", coins.Go);
                Button(coins, "CloseButton", coins.CloseThisPanel);
                break;
            case CombPanel comb:
                Button(comb, "RuleButton", comb.ClickDes);
                Button(comb, "CloseButton", comb.CloseThisPanel);
                break;
            case Dialog dialog when dialog is ActivitysHelpDialog or ActivitysRewardDialog or DailyGiftDialog or DailySignHelpDialog or StoneClickDialog:
                Button(dialog, "CloseButton", dialog.CloseButton);
                break;
        }
    }

    /// <summary>
    /// The shop's prefabs beyond their script (Resources.PrefabMade): shop rows are buttons; StoreDialog's row prefabs;
    /// the offer dialogs' item rows; the Inspector's buttons (claim, close); the piggy bank account's skip mask.
    /// </summary>
    static void WireShop(GameObject prefab)
    {
        switch (prefab.GetComponent<MonoBehaviour>())
        {
            case ShopBaseItem item:
                item.rubyFly = Resources.Load<GameObject>("RubyFly");
                if (item is ShopPiggyBankClaimItem claim)
                {
                    claim.claimButton = Button(claim, "claimButton", claim.Claim);
                    break;
                }
                prefab.AddComponent<UnityEngine.UI.Button>();
                if (item is ShopSubscriptionItem subscriptionItem)
                {
                    // The price text is a template for the price per period.
                    subscriptionItem.m_textPrice = AddChild(item.transform, "m_textPrice").AddComponent<LinkImageText>();
                    subscriptionItem.m_textPrice.text = "{0}";
                }
                break;
            case StoreDialog store:
                // As Build indexes them: 0 normal, 1 no-ads, 2 promotion, 3 half hint, 4 free hint, 5 header,
                // 6 promotion no-ads, 7 sale backdrop, 8 subscription, 9 festival.
                store.listPrefabs = new[] { "ShopNormalItem", "ShopRemoveAdItem", "ShopSaleItem", "ShopSaleItem", "ShopSaleItem", "ShopHeader",
                    "ShopSaleItem", "ShopSaleBg", "ShopSubscriptionItem", "ShopNormalItem" }.Select(Resources.Load<GameObject>).ToList();
                Button(store, "CloseButton", store.CloseButtonClick);
                store.saleBg = (RectTransform)AddChild(store.transform, "saleBg").AddComponent<UnityEngine.UI.Image>().transform;
                break;
            case PiggyBankDialog piggy:
                piggy.claimItem = Item<ShopPiggyBankClaimItem>(piggy, "claimItem");
                piggy.promotionItemList = new List<ShopBaseItem> { Item<ShopPiggyBankItem>(piggy, "promotionItem") };
                var close = Button(piggy, "CloseButton", piggy.CloseButton);
                if (prefab.name == "PiggyBankWinDialog")
                {
                    // The win's offer (a prefab of the same script): its close also lets the win go on.
                    UnityEditor.Events.UnityEventTools.AddPersistentListener(close.onClick, piggy.OnPiggyBankFinish);
                }
                break;
            case PiggyBankAccountDialog account:
                // The mask over the account's count: a click skips to its end.
                account.MaskButton = Button(account, "MaskButton", account.OnSkipAnimation);
                break;
            case LimitSaleDialog sale:
                sale.promotionItem = Item<ShopLimitSaleItem>(sale, "promotionItem");
                Button(sale, "CloseButton", sale.CloseButton);
                break;
            case SubscriptionDialog subscription:
                subscription.promotionItem = Item<ShopSubscriptionItem>(subscription, "promotionItem");
                subscription.TextPrivilege = AddChild(subscription.transform, "TextPrivilege").AddComponent<UnityEngine.UI.Text>();
                subscription.TextPrivilege.text = "{0}-day privileges";
                Button(subscription, "PrivilegeButton", subscription.ShowSubscriptionPrivilegeDialog);
                Button(subscription, "CloseButton", subscription.CloseButton);
                break;
            case PromoteDialog promote:
                promote.promotionItem = Item<ShopSaleItem>(promote, "promotionItem");
                Button(promote, "CloseButton", promote.CloseButton);
                break;
            case SubscriptionPrivilegeDialog privilege:
                Button(privilege, "PrivacyButton", privilege.OpenPrivacyPilicyUrl);
                Button(privilege, "TermsButton", privilege.OpenTermsOfServiceUrl);
                Button(privilege, "CloseButton", privilege.CloseButton);
                break;
            case HalfHintDialog halfHint:
                halfHint.text = AddChild(halfHint.transform, "text").AddComponent<UnityEngine.UI.Text>();
                halfHint.text.text = "{0} hours of half-price hints";
                Button(halfHint, "CloseButton", halfHint.CloseButton);
                break;
            case ShopSuccessDialog success:
                success.claimButton = Button(success, "claimButton", success.Claim).gameObject;
                break;
        }
    }

    /// <summary>
    /// The video (TV) button and the limited sale's button (with its clock) of the play scenes, Login's settings button and
    /// the settings panel (kept from Init): its buttons and its sound and music toggles, each with a label telling its state.
    /// </summary>
    static void WireSettingsAndAds(string scene)
    {
        if (scene == "PlayScene" || scene == "DailyGameScene")
        {
            var master = UnityEngine.Object.FindObjectOfType<LevelMaster>();
            OnClick(master.gameTV.gameObject, master.TVButtonClick);
            // The limited sale's button (LevelMaster shows it while a sale runs): its script takes the button when enabled.
            GameObject sale = master.shopButtonLimitSale;
            sale.SetActive(false);
            var saleButton = sale.AddComponent<ShopLimitSaleButton>();
            saleButton.button = sale.AddComponent<UnityEngine.UI.Button>();
            saleButton.clockText = AddChild(sale.transform, "clockText").AddComponent<ShopClockText>();
            saleButton.clockText.textClock = AddChild(saleButton.clockText.transform, "textClock").AddComponent<UnityEngine.UI.Text>();
            sale.SetActive(true);
        }
        else if (scene == "Login")
        {
            var setting = UnityEngine.Object.FindObjectOfType<SettingButtonScript>();
            OnClick(setting.gameObject, setting.SettingButtonClick);
        }
        else if (scene == "Init")
        {
            SettingPanel panel = UnityEngine.Object.FindObjectOfType<StaticUI>().settingPanel;
            Transform list = panel.buttonlist;
            Button(list, "SettingShopButton", panel.OnClickShop);
            Button(list, "SettingFacebookButton", panel.OnClickFaceBook);
            Button(list, "SettingHowToPlayButton", panel.ClickSelectHowToPlay);
            Button(panel.transform, "SettingCloseButton", panel.CloseSetting);
            OnClick(panel.RestoreButton, panel.RestoreButtonClick);
            OnClick(panel.EmailGift, panel.EmailGiftClick);
            OnClick(panel.ConsoleEntryGameObject, panel.ClickCommondButton);
            // ConsoleManager's switches, set on the scene object as its Inspector did: WORDCROSSY_CONSOLE="AppIsRelease=false ..." (a debug build).
            foreach (string[] pair in (Environment.GetEnvironmentVariable("WORDCROSSY_CONSOLE") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=')))
            {
                typeof(ConsoleManager).GetField(pair[0]).SetValue(UnityEngine.Object.FindObjectOfType<ConsoleManager>(), bool.Parse(pair[1]));
            }
            panel.bottomButton.onClick.AddListener(panel.BottomButtonClick);
            panel.rateButton.AddComponent<ButtonOpenDialog>().dialogType = DialogType.rate;
            void Toggle(string name, bool on, Action<bool> set)
            {
                var toggle = AddChild(list, name + "Toggle").AddComponent<UnityEngine.UI.Toggle>();
                var label = AddChild(toggle.transform, "Label").AddComponent<UnityEngine.UI.Text>();
                toggle.isOn = on;
                label.text = name + (on ? ": on" : ": off");
                toggle.onValueChanged.AddListener(value =>
                {
                    set(value);
                    label.text = name + (value ? ": on" : ": off");
                });
            }
            Toggle("Sound", Sound.instance.IsEnabled(), on => Sound.instance.SetEnabled(on));
            Toggle("Music", Music.instance.IsEnabled(), on => Music.instance.SetEnabled(on, true));
        }
    }

    /// <summary>
    /// The Inspector's buttons of the reward-video, gift, email, rate, push and console dialog prefabs (Resources.PrefabMade);
    /// the sub-world video's coin; the daily gift's coin dialog's two animations and close; the Facebook sign-in prompt.
    /// </summary>
    static void WireAdsAndGifts(GameObject prefab)
    {
        switch (prefab.GetComponent<Dialog>())
        {
            case RewardVideoDialog offer:
                GameObject claim = offer.claimButton = AddChild(offer.transform, "claimButton");
                // The shop's offer and PromoteVideoDialog (the low-balance offer, a prefab of the same script) each set their video.
                var video = claim.AddComponent<RewardedButton>();
                video.rewardButton = claim;
                video.buttonType = prefab.name == "PromoteVideoDialog" ? RewardedButton.RewardVideoType.PromoteVideo : RewardedButton.RewardVideoType.ShopVideo;
                OnClick(claim, video.OnClick);
                Button(offer, "CloseButton", offer.CloseButton);
                break;
            case RewardedVideoDialog reward:
                Button(reward, "ClaimButton", reward.Claim);
                break;
            case WinVideoRewardDialog win:
                win.rubyFly = Resources.Load<GameObject>("RubyFly");
                win.ClaimButton = Button(win, "ClaimButton", win.ClaimButtonClick);
                break;
            case DailyRewardDialog coinGift:
                coinGift.SpinesGameObjects = new[] { AddChild(coinGift.transform, "Spine0"), AddChild(coinGift.transform, "Spine1") };
                Button(coinGift, "CloseButton", coinGift.CloseButton);
                break;
            case DailyRewardCostLessDialog costLess:
                Button(costLess, "ClaimButton", costLess.Claim);
                break;
            case GiftDialog gift:
                gift.claimButton = Button(gift, "claimButton", gift.Claim).gameObject;
                break;
            case MailGiftDialog mail:
                Button(mail, "ConfirmButton", mail.OnConfirm);
                Button(mail, "CloseButton", mail.CloseButton);
                break;
            case MailCodeDialog code:
                Button(code, "ClaimButton", code.OnClaim);
                Button(code, "CloseButton", code.CloseButton);
                break;
            case OldRateDialog rate:
                Button(rate, "RateButton", rate.OnClickRate);
                break;
            case PushDialog push:
                Button(push, "SureButton", push.OnSureClick);
                Button(push, "CloseButton", push.CloseButton);
                break;
            case RateGiftDialog rateGift:
                rateGift.claimButton = Button(rateGift, "claimButton", rateGift.Claim).gameObject;
                break;
            case ConsoleDialog console:
                // The command is typed into an input field that shows it in commondText.
                var command = AddChild(console.transform, "CommandInput").AddComponent<UnityEngine.UI.InputField>();
                command.textComponent = console.commondText = AddChild(command.transform, "commondText").AddComponent<UnityEngine.UI.Text>();
                Button(console, "CommandButton", console.ClickCommond);
                Button(console, "CloseButton", console.CloseButton);
                break;
            case Dialog signIn when prefab.name == "FBSignInDialog":
                // The Facebook sign-in prompt: the login button (its badge tells of the login gift) and a close button.
                var login = AddChild(signIn.transform, "FBLoginButton").AddComponent<FBLoginButton>();
                login.reward = AddChild(login.transform, "reward");
                Button(signIn, "CloseButton", signIn.CloseButton);
                break;
        }
    }

    /// <summary>The scenes' social buttons: Login's score share, the Map's global rank, the level win's Facebook share.</summary>
    static void WireSocial(string scene)
    {
        if (scene == "Login")
        {
            var login = UnityEngine.Object.FindObjectOfType<LoginSceneController>();
            Button(login.transform, "ScoreButton", login.ShowScoreDialog);
        }
        else if (scene == "Map")
        {
            var canvas = UnityEngine.Object.FindObjectOfType<MapActivityCanvas>();
            Button(canvas.transform, "RankButton", canvas.ShowRankPanel);
        }
        else if (scene == "PlayScene")
        {
            var win = ((ClassicGame)UnityEngine.Object.FindObjectOfType<LevelMaster>().gamePtr).winDialog; // saved hidden (Wire)
            AddShareButton(win.fbRegionPart, (RectTransform)win.transform, share => share.ShareLevelWin);
        }
    }

    /// <summary>
    /// The social prefabs beyond their script (Resources.PrefabMade): the global rank panel's global and friends tabs (two
    /// toggles of one group) and close button; the global tab's recycled list of rank cards, its pinned "Self" card, last
    /// week's top three and last week's list (under an inactive holder, as ClickMoreInfo copies it), the weekly rewards'
    /// preview (its button, a slot per rank, its close); a rank card's login and share buttons; the friends tab's recycled
    /// list of friend cards, its pinned "self" card, sign-in prompt with its login and invite buttons; a friend card's send
    /// (or share) button, holding its image and text; the inbox's gift and rank reward rows with their claim buttons, its
    /// claim-all and invite buttons; the sync choice dialogs' buttons; the score and rank share dialogs' share and close
    /// buttons, the score share's help.
    /// </summary>
    static void WireSocial(GameObject prefab)
    {
        UIWarpContent List<T>(Component owner) where T : Component
        {
            var list = AddChild(owner.transform, "List").AddComponent<UIWarpContent>();
            list.content = (RectTransform)AddChild(list.transform, "content").transform;
            list.goItemPrefab = Item<T>(list, "Item").gameObject;
            return list;
        }
        void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        switch (prefab.GetComponent<MonoBehaviour>())
        {
            case GlobalRankPanel rank:
                Set(rank, "gloPanel", Resources.Load<GameObject>("GloFriendsPanel"));
                Set(rank, "localPanel", Resources.Load<GameObject>("LocalFriendsPanel"));
                var tabs = AddChild(rank.transform, "Tabs").AddComponent<UnityEngine.UI.ToggleGroup>();
                var toggles = new[] { "GlobalToggle", "FriendsToggle" }.Select(tab => AddChild(tabs.transform, tab).AddComponent<UnityEngine.UI.Toggle>()).ToArray();
                toggles[0].isOn = true;
                foreach (var toggle in toggles)
                {
                    toggle.group = tabs;
                    UnityEditor.Events.UnityEventTools.AddPersistentListener(toggle.onValueChanged, rank.ClickGlobleRank);
                }
                Set(rank, "toggles", toggles);
                Button(rank, "CloseButton", rank.Close);
                break;
            case LocalFriendsPanel local:
                Set(local, "warpContent", List<RankInfoCard>(local));
                var pinned = Item<RankInfoCard>(local, "self");
                pinned.gameObject.AddComponent<CanvasGroup>();
                Set(local, "selfItem", pinned.transform);
                // The sign-in prompt, saved hidden (shown to a player not logged in), with its login button; the invite button.
                var signIn = AddChild(local.transform, "FBLoginPanel");
                signIn.SetActive(false);
                Set(local, "FBLoginPanel", signIn);
                Button(signIn.transform, "LoginButton", local.ClickLoginFB);
                Button(signIn.transform, "InviteButton", local.InviteFriend);
                break;
            case InboxPanel inbox:
                inbox.InfocardGameObject = Resources.Load<GameObject>("InBoxItem");
                inbox.RankGiftItem = Resources.Load<GameObject>("InboxRankPanelItem");
                OnClick(inbox.ClaimAllGameObject = AddChild(inbox.transform, "ClaimAllGameObject"), inbox.ClickAll);
                Button((inbox.InviteGameObject = AddChild(inbox.transform, "InviteGameObject")).transform, "InviteButton", inbox.InviteFriend);
                break;
            case InBoxItem gift:
                gift.buton = Button(gift, "ClaimButton", gift.ClickClaim);
                break;
            case InboxRankPanelItem rankGift:
                Button(rankGift, "ClaimButton", rankGift.Claim);
                break;
            case GloFriendsPanel glo:
                Set(glo, "warpContent", List<RankGloInfoCard>(glo));
                var self = Item<RankGloInfoCard>(glo.transform, "Self");
                self.gameObject.AddComponent<CanvasGroup>();
                Set(glo, "selfGameObject", self);
                Set(glo, "previewItems", Enumerable.Range(1, 3).Select(i => Item<PreviewItem>(glo.transform, "Top" + i)).ToArray());
                GameObject holder = AddChild(glo.transform, "LastWeek");
                holder.SetActive(false);
                Set(glo, "PreViewPanel", Item<PreViewPanel>(holder.transform, "PreViewPanel"));
                Button(glo, "MoreInfoButton", glo.ClickMoreInfo);
                // The weekly rewards' preview, saved hidden: a slot per rank (RankRewardCoins) in its scroll view, and its close.
                GameObject rewards = AddChild(glo.transform, "PreViewRewardPanel");
                rewards.SetActive(false);
                Set(glo, "PreViewRewardPanel", rewards);
                Transform scroll = AddChild(rewards.transform, "PreViewRewardScrowView").transform;
                Set(glo, "PreViewRewardScrowView", scroll);
                Set(glo, "rewardGifts", Enumerable.Range(1, 8).Select(i => AddChild(scroll, "Rank" + i).transform).ToArray());
                Button(rewards.transform, "CloseButton", glo.ClosePreviewReward);
                Button(glo, "PreviewRewardsButton", glo.ClickPreViewRewards);
                break;
            case PreViewPanel preview:
                Set(preview, "warpContent", List<PreviewItem>(preview));
                Button(preview, "CloseButton", preview.Close);
                break;
            case RankGloInfoCard card:
                Set(card, "LoginFB", Button(card, "LoginFB", card.LoginFBClick).gameObject);
                Set(card, "Share", Button(card, "Share", card.ShareClick).gameObject);
                break;
            case RankInfoCard friend:
                var send = Button(friend, "SendButton", friend.SendCoin);
                friend.buttonImage = AddChild(send.transform, "buttonImage").AddComponent<UnityEngine.UI.Image>();
                friend.buttonText = AddChild(send.transform, "buttonText").AddComponent<UnityEngine.UI.Text>();
                break;
            case ChooseSyncDataDialog choose:
                Button(choose, "OnlineButton", choose.OnChooseOnlineData);
                Button(choose, "LocalButton", choose.OnChooseLocalData);
                break;
            case ChooseSyncDataTipDialog tip:
                Button(tip, "ConfirmButton", tip.OnConfirm);
                break;
            case ShareScoreDialog score:
                AddShareButton(score, (RectTransform)score.transform, share => share.ShareMain);
                Button(score, "HelpButton", score.HelpClick);
                Button(score, "CloseButton", score.CloseButton);
                break;
            case ShareRankDialog rankShare:
                AddShareButton(rankShare, (RectTransform)rankShare.transform, share => share.ShareRank);
                Button(rankShare, "CloseButton", rankShare.CloseButton);
                break;
        }
    }

    /// <summary>A button under parent whose ButtonFBShare captures area and shares through the method click names.</summary>
    static void AddShareButton(Component parent, RectTransform area, Func<ButtonFBShare, UnityEngine.Events.UnityAction> click)
    {
        GameObject go = AddChild(parent.transform, "ShareButton");
        var share = go.AddComponent<ButtonFBShare>();
        share.share = area;
        share.loading = AddChild(go.transform, "loading");
        share.loading.SetActive(false);
        OnClick(go, click(share));
    }

    /// <summary>
    /// The play scenes' hint buttons (the specific hint's confirm box too) and their half-price badges, the combo's
    /// praise pop-up, the cells' click (the specific hint's pick; a placed cell is named Cell{row}_{col}), the bonus-word
    /// button, its "already found" message and its reward box (saved hidden, with its buttons).
    /// </summary>
    static void WireHints(string scene)
    {
        var skills = UnityEngine.Object.FindObjectOfType<SkillManager>();
        if (skills == null)
        {
            return;
        }
        OnClick(skills._normalHint.gameObject, skills._normalHint.HintClick);
        SpecificHint specific = skills._specificHint;
        OnClick(specific.gameObject, specific.SpecificHintClick);
        Button(specific._confirmBox.transform, "YesButton", specific.YesButtonClick);
        Button(specific._confirmBox.transform, "NoButton", specific.NoButtonClick);
        specific._confirmBox.SetActive(false);
        OnClick(skills._multiHint.gameObject, skills._multiHint.MultiHintClick);
        foreach (HintBase hint in new HintBase[] { skills._normalHint, specific, skills._multiHint })
        {
            // Each button's half-price badge, hidden, holds its countdown.
            HintHalfComp half = hint._hintHalfComp;
            half._hintBase = hint;
            half.hintHalfTime.transform.SetParent(half.hintHalfObject.transform, false);
            half.hintHalfObject.SetActive(false);
        }
        // The praise pop-up that the combo shows.
        FenbeTor.Compliment compliment = UnityEngine.Object.FindObjectOfType<ComboManager>()._compliment;
        compliment.complimentPackList.Add(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("complimentPack"), compliment.transform).GetComponent<complimentPack>());
        Cell cell = ObjectPool.instance.cellPrefab;
        OnClick(cell.gameObject, cell.SpecificClick);
        cell.gameObject.AddComponent<CellName>();
        var extra = UnityEngine.Object.FindObjectOfType<ExtraWordComponent>();
        if (extra != null)
        {
            extra.extraWordButton.onClick.AddListener(extra.ShowExtrawordDialog);
            extra.existMessage.AddComponent<CanvasGroup>();
            ExtraWordBox box = extra.extraWordBox;
            box.gameObject.SetActive(false);
            box.closeButton.gameObject.AddComponent<CanvasGroup>().alpha = 0;
            box.closeButton.onClick.AddListener(box.Close);
            box.watchButton.gameObject.AddComponent<CanvasGroup>().alpha = 0;
            box.watchButton.onClick.AddListener(box.WatchVideo);
        }
    }

    /// <summary>
    /// Prefabs beyond their script (Resources.PrefabMade): the bonus-word list dialog's claim button, close and coin; the
    /// answer dialog's claim; the multi hint guide's close; the how-to-play menu's buttons; a how-to-play dialog's page
    /// navigation (three page dots, back and next buttons).
    /// </summary>
    static void WireHints(GameObject prefab)
    {
        switch (prefab.GetComponent<Dialog>())
        {
            case ExtraWordDialog words:
                words.rubyFly = Resources.Load<GameObject>("RubyFly");
                words.ClaimButton = Button(words, "ClaimButton", words.ClickClaimButton);
                Button(words, "CloseButton", words.CloseButton);
                break;
            case AnswerDialog answer:
                Button(answer, "ClaimButton", answer.Claim);
                break;
            case MultiHintGuideDialog multiHint:
                Button(multiHint, "CloseButton", multiHint.CloseButton);
                break;
            case SelectHowToPlay select:
                Button(select, "HowToPlayButton", select.OpenHowToPlayDialog);
                Button(select, "SpecialLevelButton", select.OpenSpecialLevelDialog);
                Button(select, "BonusWordButton", select.OpenBonusWorldDialog);
                Button(select, "CloseButton", select.CloseButton);
                break;
            case HowToPlayDialog howTo:
                var navigation = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("HowToPlayNavigation"), howTo.transform).GetComponent<HowToPlayNavigation>();
                navigation.name = "Navigation";
                for (int i = 0; i < 3; i++)
                {
                    AddChild(navigation.transform.Find("content"), "Dot" + i).AddComponent<UnityEngine.UI.Image>();
                }
                typeof(HowToPlayNavigation).GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(navigation,
                    new[] { Button(navigation, "BackButton", navigation.PreviousPage), Button(navigation, "NextButton", navigation.NextPage) });
                Button(howTo, "CloseButton", howTo.CloseButton);
                break;
        }
    }

    /// <summary>Names a placed cell after its grid position, so the player can pick it, and calls its show clip's event (CellShowAni).</summary>
    class CellName : MonoBehaviour
    {
        void Start()
        {
            Cell cell = GetComponent<Cell>();
            name = "Cell" + cell.row + "_" + cell.col;
            cell.CellShowAni();
        }
    }

    /// <summary>The quit dialog's buttons (its prefab beyond the script).</summary>
    static void WireQuit(GameObject prefab)
    {
        if (prefab.GetComponent<QuitDialog>() is QuitDialog quit)
        {
            Button(quit.transform, "QuitButton", quit.OnQuit);
            Button(quit.transform, "CancelButton", quit.Close);
        }
    }

    /// <summary>What the scene files hold beyond the table, set when the scene loads (before Start): buttons whose onClick calls a root script, and a root script's arrays.</summary>
    static void Wire(string scene)
    {
        var background = UnityEngine.Object.FindObjectOfType<BackgroundChanger>();
        if (background != null)
        {
            // The background's two picture layers: a RawImage under each CanvasGroup.
            background.canvasGroupOne.gameObject.AddComponent<UnityEngine.UI.RawImage>();
            background.canvasGroupTwo.gameObject.AddComponent<UnityEngine.UI.RawImage>();
        }
        if (scene == "Init")
        {
            // The settings panel is saved hidden (StaticUI.InitStatUI shows it once the managers exist), its own
            // CanvasGroup faded out until it slides in.
            SettingPanel settings = UnityEngine.Object.FindObjectOfType<StaticUI>().settingPanel;
            settings.gameObject.SetActive(false);
            settings.canvasGroup = settings.gameObject.AddComponent<CanvasGroup>();
            settings.canvasGroup.alpha = 0;
        }
        else if (scene == "PlayScene")
        {
            // Saved hidden: the win dialog (ClassicGame shows it) and the first level's guide, a WordSliceGuide on
            // UserGuid.FirstWord over the level's own letter wheel.
            UnityEngine.Object.FindObjectOfType<FenbeTor.WinDialog>().gameObject.SetActive(false);
            var guide = UnityEngine.Object.FindObjectOfType<FenbeTor.UserGuid>();
            guide.maskImage.enabled = false; // the guides' mask is saved off (a guide turns it on)
            UnityEngine.Object.Destroy(guide._pan.gameObject);
            guide._pan = guide._levelMaster.gamePtr._pan;
            GameObject first = guide.FirstWord;
            first.SetActive(false);
            first.AddComponent<DrawLines>();
            var slice = first.AddComponent<WordSliceGuide>();
            slice.BaseBoardAni = first.AddComponent<Animator>();
            slice.hidingAnimation = new AnimationClip();
            slice.Hand = AddChild(first.transform, "Hand");
            slice.Hand.AddComponent<CanvasGroup>();
            slice._AnswerText = slice.Hand.AddComponent<UnityEngine.UI.Text>();
            // The wheel's shuffle button.
            FenbeTor.Pan pan = guide._levelMaster.gamePtr._pan;
            Button(pan.transform.parent, "ShuffleButton", pan.Shuffle);
            // The win dialog's buttons and coin; the cell prefab's letter is animated; the score flower's flight path and sprite.
            var win = guide._levelMaster.gamePtr.GetComponent<ClassicGame>().winDialog;
            win.Btn_Next.onClick.AddListener(win.NextClick);
            win.Btn_GroupNext.onClick.AddListener(win.NextClick);
            win.Btn_Video.onClick.AddListener(win.VideoButtonClick);
            // Next alone, or Next with the video and its coins (a sub-world's last level, CheckUnlock shows it): the group and the single Next's coin are saved hidden.
            win.Btn_Next.transform.SetParent(win.NextButton.transform, false);
            win.Btn_GroupNext.transform.SetParent(win.NextVideoButtonGroup.transform, false);
            win.Btn_Video.transform.SetParent(win.NextVideoButtonGroup.transform, false);
            win.videoCoinsText.transform.SetParent(win.NextVideoButtonGroup.transform, false);
            win.NextVideoButtonGroup.SetActive(false);
            win.SingleNextButtonCoins.gameObject.SetActive(false);
            // Both sit in winNextButton, saved faded out and not interactable: ShowWinDialog lets the player go on.
            win.NextButton.transform.SetParent(win.winNextButton.transform, false);
            win.NextVideoButtonGroup.transform.SetParent(win.winNextButton.transform, false);
            win.winNextButton.alpha = 0;
            win.winNextButton.interactable = false;
            AddChild(win.Btn_Video.transform, "Text").AddComponent<UnityEngine.UI.Text>();
            win.rubyFly = Resources.Load<GameObject>("RubyFly");
            ObjectPool.instance.cellPrefab.letterText.gameObject.AddComponent<Animator>();
            var score = UnityEngine.Object.FindObjectOfType<ScorePack>();
            score.path.wps.AddRange(new[] { Vector3.zero, Vector3.zero, Vector3.zero });
            score._flyFlowerPool.flyFlowerListPrefab.AddComponent<SpriteRenderer>();
            // An extra word flies in as a FlyText along the component's path.
            var extra = UnityEngine.Object.FindObjectOfType<ExtraWordComponent>();
            extra.TextGameObject = Resources.Load<GameObject>("FlyText");
            extra.path.wps.AddRange(new[] { Vector3.zero, Vector3.zero, Vector3.zero });
            // The coin word's and the first extra word's guides.
            Guide<ChallengeGuid>(guide.ChallengeWord);
            Guide<BonusGuide>(guide.Bonus).fakeExtraWordIconTrans = AddChild(guide.Bonus.transform, "fakeExtraWordIconTrans").transform;
        }
        if (scene == "Map" || scene == "PlayScene")
        {
            // The coin bar's shop button, which carries the no-ads sale badge.
            var shop = AddChild(null, "ShopButton").AddComponent<UnityEngine.UI.Button>();
            shop.gameObject.AddComponent<ButtonOpenDialog>().dialogType = DialogType.Shop;
            shop.onClick.AddListener(UnityEngine.Object.FindObjectOfType<AdsOnSaleIconCtrl>().OnClickStore);
        }
        if (scene == "Login")
        {
            var login = UnityEngine.Object.FindObjectOfType<LoginSceneController>();
            Button(login.transform, "PlayButton", login.ClickPlayButton);
            UnityEngine.Object.FindObjectOfType<DailyGiftButton>().gameObject.AddComponent<UnityEngine.UI.Button>();
        }
        else if (scene == "Map")
        {
            var map = UnityEngine.Object.FindObjectOfType<MapView>();
            map.SlideSliceNum = new int[3];
            map.NewSubworldGuidePrefab = Resources.Load<GameObject>("SubGuideScript");
            UnityEngine.Object.FindObjectOfType<MapSlideButton>().gameObject.AddComponent<CanvasGroup>();
            // The daily calendar's 42 day cells, each holding its stars.
            var calendar = UnityEngine.Object.FindObjectOfType<DailySelectController>();
            for (int i = 0; i < calendar.starsTransform.Length; i++)
            {
                var day = new GameObject("Day" + i).transform;
                day.SetParent(calendar.Imagecontent.transform, false);
                new GameObject("Stars").transform.SetParent(day, false);
            }
            var sidebar = UnityEngine.Object.FindObjectOfType<MapSidebar>();
            foreach (GameObject off in new[] { sidebar.ClickLayer, sidebar.ClickLayer_ipad, sidebar.BlockObj })
            {
                off.SetActive(false);
            }
            Button(sidebar.ClickLayer.transform, "ClickLayerButton", sidebar.ClickLayerClickOn);
            // Tabs: ClickButton(i) opens PanelPrefabList[i] (1 rank, the global rank panel with its friends tab, and 2 inbox, as
            // FBLoginPanel tells; 6 the daily sign); 7 and 8 are the event and quest windows, whose Click also refreshes their
            // badges. Panels 3-5 have no class here.
            var windows = sidebar.EventQuestWindow;
            windows.gameObject.AddComponent<CanvasGroup>();
            foreach (EventQuestWindowParent window in new EventQuestWindowParent[] { windows.eventwindow, windows.questWindow })
            {
                window.gameObject.AddComponent<Animator>();
                window.TargetWindow.gameObject.AddComponent<CanvasGroup>();
            }
            sidebar.SlideCaseButtonList = Enumerable.Range(0, 9).Select(i => (i == 7 ? windows.eventwindow.transform : i == 8 ? windows.questWindow.transform : null)
                ?? new GameObject("SidebarButton" + i).transform).Select((tab, i) =>
                {
                    tab.SetParent(tab.parent ?? sidebar.transform, false);
                    OnClick(tab.gameObject, () => sidebar.ClickButton(i));
                    return tab.gameObject.AddComponent<SlideCaseButton>();
                }).ToArray();
            windows.eventwindow.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(windows.eventwindow.Click);
            windows.questWindow.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(windows.questWindow.Click);
            sidebar.PanelPrefabList = new[] { "WorldsPanel", "GlobalRankPanel", "InboxPanel", null, null, null, "DailySignController", "EventPanel", "QuestPanel" }
                .Select(p => p == null ? null : Resources.Load<GameObject>(p)).ToArray();
            sidebar.PanelPrefabList[0].GetComponent<WorldsPanel>().infocard_worlds = Resources.Load<GameObject>("WorldsInfoCard");
            if (sidebar.PanelPrefabList[6].GetComponent<BasePanel>() == null)
            {
                sidebar.PanelPrefabList[6].AddComponent<BasePanel>().multiLanguage = new MultiLanguage[0];
            }
            WireDaily();
        }
    }

    /// <summary>
    /// The Map's daily sign and activity prefabs: the sign panel's day tile, gift dialogs, gift icon and help
    /// button; the wheel's eight slots and prize panels; the activity buttons, panels (rows, reward icons for reward ids 0-7,
    /// the level panel's Go, Close and rules) and the event panel's rows; the reward dialog's gift items with their name text.
    /// </summary>
    static void WireDaily()
    {
        GameObject Load(string name) => Resources.Load<GameObject>(name);
        foreach (GameObject gift in new[] { Load("GiftItem"), Load("GiftItemEvent") }.Where(g => g.transform.Find("NameText") == null))
        {
            var item = gift.GetComponent<GiftItem>() ?? gift.AddComponent<GiftItem>();
            item.giftNum ??= AddChild(gift.transform, "giftNum").AddComponent<UnityEngine.UI.Text>();
            AddChild(gift.transform, "NameText").AddComponent<UnityEngine.UI.Text>();
        }
        var sign = Load("DailySignController").GetComponent<DailySignController>();
        sign.DailySignItemPrefabs = Load("DailySignItem");
        sign.GiftDialog = Load("DailyGiftDialog");
        sign.Hint3UnlockDialog = Load("Hint3UnlockDialog");
        if (sign.transform.Find("HelpButton") == null)
        {
            Button(sign.transform, "HelpButton", sign.OnHelpClicked);
        }
        var day = sign.DailySignItemPrefabs.GetComponent<DailySignItem>();
        day.IconNumPrefab = day.IconSalePrefab = Load("DailySignChildGift");
        foreach (var dialog in new[] { sign.GiftDialog, sign.Hint3UnlockDialog }.Select(g => g.GetComponent<DailyGiftDialog>()))
        {
            dialog.IconNumPrefab = dialog.IconSalePrefab = day.IconNumPrefab;
        }
        var wheel = Load("Dialogs/DailySignGiftWheelDialog").GetComponent<DailySignGiftWheelDialog>();
        if (wheel.Awards.Length == 0)
        {
            wheel.WheelItemText = Enumerable.Range(0, 8).Select(i => AddChild(wheel.RotationView, "Slot" + i).AddComponent<UnityEngine.UI.Text>()).ToArray();
            wheel.Awards = Enumerable.Range(0, 8).Select(i => AddChild(wheel.transform, "Award" + i)).ToArray();
            foreach (GameObject award in wheel.Awards)
            {
                AddChild(award.transform, "Count").AddComponent<UnityEngine.UI.Text>();
            }
        }
        // The map's coin, rank and piggy buttons fade with the activity panels (MapView.ActivityPanelShow).
        var map = UnityEngine.Object.FindObjectOfType<MapView>();
        foreach (Transform fading in new[] { map.RubyBalanceTrans, map.RankButtonTrans, map.PiggyButtonTrans }.Where(t => t.GetComponent<CanvasGroup>() == null))
        {
            fading.gameObject.AddComponent<CanvasGroup>();
        }
        var canvas = UnityEngine.Object.FindObjectOfType<MapActivityCanvas>();
        var buttons = UnityEngine.Object.FindObjectOfType<MapSlideButton>();
        OnClick(buttons.coinButton, () => canvas.ShowPanel(ActivityEnum.Coin));
        OnClick(buttons.comobButton, () => canvas.ShowPanel(ActivityEnum.Combo));
        OnClick(buttons.levelButton, () => canvas.ShowPanel(ActivityEnum.Level));
        GameObject[] rewards = Enumerable.Repeat(Load("GiftItem"), 8).ToArray();
        canvas.CoinPanel = Load("CoinsPanel");
        canvas.CombPanel = Load("CombPanel");
        canvas.LevelPanel = Load("LevelPanel");
        canvas.RankPanel = Load("GlobalRankPanel");
        foreach (GameObject panel in new[] { canvas.CoinPanel, canvas.CombPanel, canvas.LevelPanel, canvas.RankPanel }.Where(p => p.GetComponent<Animator>() == null))
        {
            panel.AddComponent<Animator>();
        }
        var coins = canvas.CoinPanel.GetComponent<CoinsPanel>();
        coins.ActivityItmes = Load("CoinPanelContent");
        coins.ActivityGiftItmes = rewards;
        var level = canvas.LevelPanel.GetComponent<LevelPanel>();
        level.ActivityItmes = Load("LevelPanelContent");
        level.ActivityGiftItmes = rewards;
        if (level.transform.Find("GoButton") == null)
        {
            Button(level.transform, "GoButton", level.Go);
            Button(level.transform, "CloseButton", level.CloseThisPanel);
            Button(level.transform, "RuleButton", level.ClickDes);
        }
        foreach (GameObject go in new[] { level.ActivityItmes.GetComponent<LevelPanelContent>().Getbutton, Load("CombPanelContent").GetComponent<CombPanelContent>().Getbutton }
            .Where(g => g.GetComponent<UnityEngine.UI.Button>() == null))
        {
            go.AddComponent<UnityEngine.UI.Button>();
        }
        var comb = canvas.CombPanel.GetComponent<CombPanel>();
        comb.Comb_imageItem_content = Load("CombPanelContent");
        comb.Gift_Item = rewards;
        comb.Comb_imageItem_content.GetComponent<CombPanelContent>().ProgressBar.length = new[] { 0, 400 };
        // The event panel (sidebar): timed event rows with their claim and go buttons, the activity rows opening their panels.
        var events = Load("EventPanel").GetComponent<EventPanel>();
        events.EventItem = Load("EventPanelItem");
        events.DailyItem = Load("DailyItem");
        foreach (GameObject row in new[] { events.CoinActivityItem, events.LevelActivityItem, events.CombActivityItem }.Where(g => g.GetComponent<OnLineActivityItem>() == null))
        {
            OnClick(row, row.AddComponent<OnLineActivityItem>().ClickGo);
        }
        GameObject eventClaim = events.EventItem.transform.Find("GetRewardButton").gameObject;
        if (eventClaim.GetComponent<UnityEngine.UI.Button>() == null)
        {
            var eventRow = events.EventItem.GetComponent<EventPanelItem>();
            OnClick(eventClaim, eventRow.GetReward);
            OnClick(events.EventItem.transform.Find("GoButton").gameObject, eventRow.ClickGo);
        }
        // The quest panel (sidebar): daily quest rows, whose button (its label on it) claims or goes.
        var quests = Load("QuestPanel").GetComponent<QuestPanel>();
        quests.QuestItem = Load("QuestPanelItem");
        var quest = quests.QuestItem.GetComponent<QuestPanelItem>();
        if (quest.buttonBG.GetComponent<UnityEngine.UI.Button>() == null)
        {
            quest.ButtonDes.transform.SetParent(quest.buttonBG.transform, false);
            OnClick(quest.buttonBG.gameObject, quest.GoClick);
        }
    }

    /// <summary>A tutorial panel, saved hidden: its NoviceGuide script with the board's animator, and a GotItButton that closes it.</summary>
    static T Guide<T>(GameObject panel) where T : NoviceGuide
    {
        panel.SetActive(false);
        var guide = panel.AddComponent<T>();
        guide.BaseBoardAni = panel.AddComponent<Animator>();
        guide.hidingAnimation = new AnimationClip();
        AddChild(panel.transform, "GotItButton").AddComponent<UnityEngine.UI.Button>().gameObject.AddComponent<GotItButton>();
        return guide;
    }

    static GameObject AddChild(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>Adds a Button to go whose click calls onClick, wired as the Inspector does (the listener survives Instantiate).</summary>
    static UnityEngine.UI.Button OnClick(GameObject go, UnityEngine.Events.UnityAction onClick)
    {
        var button = go.AddComponent<UnityEngine.UI.Button>();
        UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, onClick);
        return button;
    }

    /// <summary>A child button of parent named name.</summary>
    static UnityEngine.UI.Button Button(Component parent, string name, UnityEngine.Events.UnityAction onClick) => OnClick(AddChild(parent.transform, name), onClick);

    /// <summary>A copy of the prefab of script T under parent, named name.</summary>
    static T Item<T>(Component parent, string name) where T : Component
    {
        var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name), parent.transform);
        go.name = name;
        return go.GetComponent<T>();
    }

    /// <summary>A root object named after its first script (without namespace).</summary>
    static (string, string[]) Root(params string[] scripts) => (scripts[0].Split('.').Last(), scripts);

    static (string, string[])[] Roots(params string[] scripts) => scripts.Select(s => Root(s)).ToArray();
}
