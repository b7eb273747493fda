/*
 * Tests for the ad, purchase, privacy and notification managers, driven through their singletons
 * and the consent prompt, with log output captured by Game.Logged. The ad tests check that consent
 * reaches the ad layer and that a rewarded video fails with a message when none is available. They
 * also check that audio pauses while a video is open. The purchase tests check the three-pack
 * product and which results get reported. The privacy tests check the first-run prompt, that a
 * choice is stored in PlayerPrefs and raised as an event, and that notifications follow later
 * consent updates once the notification request has been shown.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdSystem;
using IAPSystem;
using NotificationSystem;
using PrivacySystem;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace BellaLix.Tests
{
    /// <summary>
    /// Rewarded video ads, the soundstone purchase, the privacy consent prompt and the
    /// notifications that follow it.
    /// </summary>
    public class ServicesTests
    {
        /// <summary>The ad network reports one of its events.</summary>
        static void AdNetworkReports(string report)
        {
            // Game.Field reads the named Action field off the IronSource manager and invokes it,
            // as if the network had raised that event.
            Game.Field<Action>(IronSourceAdManager.instance, report)();
        }

        [Fact]
        public void RewardedVideoFailsOnceConsentIsGiven()
        {
            Game.Start();
            Exception failure = null;
            GameAdManager.instance.OnRewardedVideoShowFailed += error => failure = error;
            // Consent is accepted inside the logged block, so its message to the ad layer is
            // captured together with the show attempt.
            var log = Game.Logged(() =>
            {
                Object.FindObjectOfType<ConsentUI>().OnAcceptClicked();
                GameAdManager.instance.ShowRewardedVideo();
            });
            Assert.Contains("Set Tracking Consent:  True", log);
            // The failure reaches OnRewardedVideoShowFailed as an exception carrying this message.
            Assert.Equal("No rewarded video available", failure.Message);
        }

        [Fact]
        public void AdsGetTheSavedConsentAtStart()
        {
            Game.Empty();
            // Consent is stored before the manager exists, so the logged consent can only come
            // from its start-up.
            PlayerPrefs.SetString("privacy.trackingConsented", "true");
            var log = Game.Logged(() => new GameObject().AddComponent<GameAdManager>());
            Assert.Contains("Set Tracking Consent:  True", log);
        }

        [Fact]
        public void AudioIsPausedWhileARewardedVideoIsOpen()
        {
            Game.Start();
            var raised = new List<string>();
            GameAdManager.instance.OnRewardedVideoOpened += () => raised.Add("opened");
            GameAdManager.instance.OnRewardedVideoClosed += () => raised.Add("closed");
            AdNetworkReports("OnRewardedVideoOpened");
            // AudioListener.pause is global, so the close event has to undo it.
            Assert.True(AudioListener.pause);
            AdNetworkReports("OnRewardedVideoClosed");
            Assert.False(AudioListener.pause);
            Assert.Equal(new[] { "opened", "closed" }, raised);
        }

        [Fact]
        public void BuyingThreeSoundstonesFailsWithTheStoresReason()
        {
            Game.Start();
            var failures = new List<string>();
            GameIAPManager.instance.OnSoundstonePurchaseFailed += (reason, productId) => failures.Add(reason + " " + productId);
            GameIAPManager.instance.PurchaseThreeSoundstones();
            // The store's reason and the product id arrive as two separate arguments.
            Assert.Equal(new[] { "PaymentDeclined soundstones_003" }, failures);
        }

        [Fact]
        public void StoreStartsOnceWithTheThreePackWhoseSuccessAloneGivesThreeSoundstones()
        {
            Game.Empty();
            var log = Game.Logged(() =>
            {
                new GameObject().AddComponent<GameIAPManager>();
                GameIAPManager.instance.PurchaseThreeSoundstones();
            });
            // The store must initialise only once, even with a purchase started right after the
            // manager is created.
            Assert.Single(Regex.Matches(log, "Initialized with products soundstones_003"));

            var given = new List<string>();
            GameIAPManager.instance.OnSoundstonePurchaseSucceeded += (count, productId) => given.Add(count + " " + productId);
            // A success for another product must raise nothing. Only soundstones_003 grants 3.
            IAPManager.instance.SimulatePurchaseSucceeded("soundstones_010");
            IAPManager.instance.SimulatePurchaseSucceeded("soundstones_003");
            Assert.Equal(new[] { "3 soundstones_003" }, given);
        }

        [Fact]
        public void FirstRunAsksForConsentOnceAndOpensThePolicy()
        {
            Game.Start();
            // On a first run the consent prompt is on screen.
            Assert.Contains("Do you consent to let us use your data", Player.Screen());
            var consent = Object.FindObjectOfType<ConsentUI>();
            // The policy button opens the policy through Application.OpenURL, which shows up in
            // the log.
            Assert.Contains("Application.OpenURL: https://example.com/privacy", Game.Logged(consent.OnPrivacyPolicyClicked));
            consent.OnAcceptClicked();

            // Once the prompt is accepted, a fresh main-scene load must not show it again.
            Player.NewScene();
            Host.MainScene.Load();
            Player.RunFrames(1);
            Assert.DoesNotContain("ConsentUI", Player.Screen());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConsentChoiceIsSavedRaisedAndClosesThePrompt(bool accept)
        {
            Game.Start();
            bool? raised = null;
            PrivacyManager.instance.OnConsentChanged += consented => raised = consented;
            var consent = Object.FindObjectOfType<ConsentUI>();
            if (accept)
            {
                consent.OnAcceptClicked();
            }
            else
            {
                consent.OnDeclineClicked();
            }
            Player.RunFrames(60);
            // The choice is stored as the string "true" or "false" under
            // privacy.trackingConsented, the same key the start-up test seeds.
            Assert.Equal(accept ? "true" : "false", PlayerPrefs.GetString("privacy.trackingConsented"));
            Assert.Equal(accept, raised);
            Assert.DoesNotContain("ConsentUI", Player.Screen());
        }

        [Fact]
        public void NotificationsFollowConsentOnlyOnceTheRequestWasSeen()
        {
            Game.Start();
            Object.FindObjectOfType<ConsentUI>().OnAcceptClicked();
            // Accepting the prompt alone does not turn notifications on.
            Assert.False(FirebaseNotificationManager.instance.notificationsEnabled);

            // Once the notification request has been shown, each UpdateConsent call switches
            // notifications on or off along with the consent.
            Assert.True(TutorialManager.instance.ShowNotificationRequest());
            PrivacyManager.instance.UpdateConsent(true);
            Assert.True(FirebaseNotificationManager.instance.notificationsEnabled);
            PrivacyManager.instance.UpdateConsent(false);
            Assert.False(FirebaseNotificationManager.instance.notificationsEnabled);
        }
    }
}
