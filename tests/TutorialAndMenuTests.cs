/*
 * Tests for the tutorial and prompt flags, and for the main menu reached from the menu button. The
 * flag tests check that seen flags persist across a scene reload and that each Show method
 * displays its page and sets its flag. The menu test checks which menu buttons are interactable as
 * the screen changes, and where each button leads.
 */
using UnityEngine;
using UserInterface_Old;
using Xunit;
using Object = UnityEngine.Object;

namespace BellaLix.Tests
{
    /// <summary>
    /// Tutorials and prompts with their saved seen flags, and the menu button with the main menu.
    /// </summary>
    public class TutorialAndMenuTests
    {
        [Fact]
        public void TutorialFlagsSurviveAReload()
        {
            Game.Start();
            // Only two flags are set, so the third assertion shows that an unset flag comes back
            // false.
            TutorialManager.instance.drumTutorialSeen = true;
            TutorialManager.instance.ratingRequestSeen = true;
            // After a new scene and a fresh main-scene load, the two flags set here must still
            // read true.
            Player.NewScene();
            Host.MainScene.Load();
            Player.RunFrames(1);
            Assert.True(TutorialManager.instance.drumTutorialSeen);
            Assert.True(TutorialManager.instance.ratingRequestSeen);
            Assert.False(TutorialManager.instance.welcomeMessageSeen);
        }

        [Fact]
        public void TutorialsAndPromptsShowTheirPagesAndAreMarkedSeen()
        {
            Game.Start();
            var tutorials = TutorialManager.instance;
            tutorials.ShowWelcomeMessage();
            // Clicking start must close the welcome message before the screen is checked.
            Object.FindObjectOfType<WelcomeMessage>().OnStartButtonClicked();
            tutorials.ShowDrumTutorial();
            tutorials.ShowNightTutorial();
            Player.RunFrames(30);
            Assert.DoesNotContain("WelcomeMessage", Player.Screen());
            Assert.Contains("rightThumbMessage alpha=1", Player.Screen());
            Assert.Contains("nightApproachingMessage alpha=1", Player.Screen());

            tutorials.ShowOutOfStaminaMessage();
            // After 100 frames the third out-of-stamina line is fully shown, while the button is
            // still fading in with an alpha below 1.
            Player.RunFrames(100);
            Assert.Contains("line3Transition alpha=1", Flow.Shown("OutOfStaminaMessage"));
            Assert.Contains("buttonTransition alpha=0.", Flow.Shown("OutOfStaminaMessage"));

            tutorials.ShowAdApologyMessage();
            // Accepting the ad apology grants one soundstone.
            Object.FindObjectOfType<AdApologyMessage>().OnAcceptButtonClicked();
            Player.RunFrames(60);
            Assert.Equal(1, InventoryManager.instance.soundstones);

            tutorials.ShowRatingRequest();
            var rating = Object.FindObjectOfType<RatingRequest>();
            // Answering no to enjoying the game leads to page3, and choosing feedback then
            // replaces it with page4.
            rating.OnEnjoyNoClicked();
            Assert.Contains("page3", Flow.Shown("RatingRequestMessage"));
            rating.OnFeedbackClicked();
            Assert.Contains("page4", Flow.Shown("RatingRequestMessage"));
            Assert.DoesNotContain("page3", Flow.Shown("RatingRequestMessage"));

            // The notification request is refused before any consent and is shown after
            // UpdateConsent(true).
            Assert.False(tutorials.ShowNotificationRequest());
            PrivacySystem.PrivacyManager.instance.UpdateConsent(true);
            Assert.True(tutorials.ShowNotificationRequest());
            // Answering yes leads to page1 of the notification message.
            Object.FindObjectOfType<NotificationRequestUI>().OnYesClicked();
            Assert.Contains("page1", Flow.Shown("NotificationRequestMessage"));

            // Every Show call above must have set its seen flag.
            Assert.True(tutorials.welcomeMessageSeen && tutorials.drumTutorialSeen && tutorials.nightTutorialSeen);
            Assert.True(tutorials.outOfStaminaMessageSeen && tutorials.adApologyMessageSeen);
            Assert.True(tutorials.ratingRequestSeen && tutorials.notificationRequestSeen);
        }

        [Fact]
        public void MenuButtonOpensTheMainMenuWhoseButtonsFollowTheScreen()
        {
            Game.Start();
            // Right after start, the credits button in the menu is not interactable.
            UIMenuButtonManager.instance.button.Click();
            Assert.Contains("creditsButton not interactable", Flow.Shown("MainMenuUI"));
            // ShowPath switches to the path screen and closes the menu.
            Object.FindObjectOfType<MainMenuUI>().ShowPath();
            Assert.Equal(ScreenManager.Screen.Path, ScreenManager.instance.current);
            Assert.DoesNotContain("MainMenuUI", Player.Screen());

            UIMenuButtonManager.instance.button.Click();
            var menu = Object.FindObjectOfType<MainMenuUI>();
            // On the path screen credits becomes interactable, but sandbox stays off.
            Assert.Contains("creditsButton interactable", Flow.Shown("MainMenuUI"));
            Assert.Contains("sandboxButton not interactable", Flow.Shown("MainMenuUI"));
            menu.ShowSettings();
            Assert.Contains("SettingsUI(Clone)", Player.Screen());
            UIManager.instance.CloseUI();
            // Feedback writes a mail link to the log.
            Assert.Contains("mailto:", Game.Logged(menu.ShowFeedback));
            menu.ShowCredits();
            Assert.Contains("CreditsUI(Clone)", Player.Screen());
            // Opening credits also closes the menu.
            Assert.DoesNotContain("MainMenuUI", Player.Screen());

            // Inside a level the sandbox button becomes interactable.
            Flow.Play("planet.01");
            UIMenuButtonManager.instance.button.Click();
            Assert.Contains("sandboxButton interactable", Flow.Shown("MainMenuUI"));
            Object.FindObjectOfType<MainMenuUI>().ShowSandbox();
            Assert.Contains("SandboxMenu(Clone)", Player.Screen());
            UIManager.instance.CloseUI();
            Assert.DoesNotContain("SandboxMenu(Clone)", Player.Screen());
            UIMenuButtonManager.instance.button.Click();
            // GoHome returns to the home screen within 60 frames, clears the current level and
            // closes the menu.
            Object.FindObjectOfType<MainMenuUI>().GoHome();
            Player.RunFrames(60);
            Assert.Equal(ScreenManager.Screen.Home, ScreenManager.instance.current);
            Assert.Null(LevelManager.instance.current);
            Assert.DoesNotContain("MainMenuUI", Player.Screen());
        }
    }
}
