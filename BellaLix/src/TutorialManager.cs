/*
 * Tracks which one-time tutorial messages the player has seen and shows or closes each of them.
 * Awake loads the seen flags from TutorialUserData, and every flag setter writes the new value
 * back and saves. Six messages follow a Show/Finish pair: Show spawns a UI block from a resource
 * path and stores it, Finish hides it and clears the field, and either side logs an error and
 * returns if the field is not in the expected state. No Show method checks a seen flag; each one
 * only sets its flag. Consent changes toggle notifications once the request has been seen.
 */
using AnalyticsSystem;
using PrivacySystem;
using UnityEngine;
using NotificationSystem;
using AdvancedInspector;
using UserInterface;

namespace BellaLix
{
    public class TutorialManager : Singleton<TutorialManager>
    {
        /// <summary>
        /// In-memory copies of the saved seen flags, read from _userData on awake and written back
        /// through the properties.
        /// </summary>
        protected bool _welcomeMessageSeen;
        protected bool _drumTutorialSeen;
        protected bool _nightTutorialSeen;
        protected bool _nightUnlockedMessageSeen;
        protected bool _outOfStaminaMessageSeen;
        protected bool _adApologyMessageSeen;
        protected bool _ratingRequestSeen;
        protected bool _notificationRequestSeen;

        /// <summary>
        /// The blocks currently displayed, or null when hidden; the null checks in each Show/Finish
        /// pair depend on this.
        /// </summary>
        protected UIBlock _welcomeMessageBlock;
        protected UIBlock _nightUnlockedMessageBlock;
        protected UIBlock _outOfStaminaMessageBlock;
        protected UIBlock _adApologyMessageBlock;
        protected UIBlock _ratingRequestMessageBlock;
        protected UIBlock _notificationRequestMessageBlock;

        /// <summary>
        /// Persisted record loaded on awake; every seen-flag setter writes to it and saves, so it
        /// must be loaded before any setter runs.
        /// </summary>
        protected TutorialUserData _userData;

        /// <summary>
        /// Scene references that are presented directly rather than spawned, so they have no block
        /// field and no Finish method.
        /// </summary>
        [SerializeField]
        [NotNull]
        protected DrumTutorial _drumTutorial;

        [SerializeField]
        [NotNull]
        protected NightTutorial _nightTutorial;

        // Constructors

        public TutorialManager()
        {
        }

        // Properties

        [Inspect]
        public bool welcomeMessageSeen
        {
            get { return _welcomeMessageSeen; }

            set
            {
                // Any assignment, even of the value already held, writes to the user data and
                // saves right away.
                _welcomeMessageSeen = value;
                _userData.welcomeMessageSeen = welcomeMessageSeen;
                _userData.Save();
            }
        }

        [Inspect]
        public bool drumTutorialSeen
        {
            get { return _drumTutorialSeen; }

            set
            {
                _drumTutorialSeen = value;
                _userData.drumTutorialSeen = drumTutorialSeen;
                _userData.Save();
            }
        }

        [Inspect]
        public bool nightTutorialSeen
        {
            get { return _nightTutorialSeen; }

            set
            {
                _nightTutorialSeen = value;
                _userData.nightTutorialSeen = nightTutorialSeen;
                _userData.Save();
            }
        }

        [Inspect]
        public bool nightUnlockedMessageSeen
        {
            get { return _nightUnlockedMessageSeen; }

            set
            {
                _nightUnlockedMessageSeen = value;
                _userData.nightUnlockedMessageSeen = nightUnlockedMessageSeen;
                _userData.Save();
            }
        }

        [Inspect]
        public bool outOfStaminaMessageSeen
        {
            get { return _outOfStaminaMessageSeen; }

            set
            {
                _outOfStaminaMessageSeen = value;
                _userData.outOfStaminaMessageSeen = outOfStaminaMessageSeen;
                _userData.Save();
            }
        }

        [Inspect]
        public bool adApologyMessageSeen
        {
            get { return _adApologyMessageSeen; }

            set
            {
                _adApologyMessageSeen = value;
                _userData.adApologyMessageSeen = adApologyMessageSeen;
                _userData.Save();
            }
        }

        [Inspect]
        public bool ratingRequestSeen
        {
            get { return _ratingRequestSeen; }

            set
            {
                _ratingRequestSeen = value;
                _userData.ratingRequestSeen = ratingRequestSeen;
                _userData.Save();
            }
        }

        [Inspect]
        public bool notificationRequestSeen
        {
            get { return _notificationRequestSeen; }

            set
            {
                _notificationRequestSeen = value;
                _userData.notificationRequestSeen = notificationRequestSeen;
                _userData.Save();
            }
        }

        public void Initialize()
        {
            // After this, OnConsentChanged switches notifications on or off at each consent
            // change, once the request has been seen.
            PrivacyManager.instance.OnConsentChanged += OnConsentChanged;
        }

        [Inspect]
        public void ShowWelcomeMessage()
        {
            // A non-null block means the message is already up; a second Show is refused and only
            // logged.
            if (_welcomeMessageBlock != null)
            {
                LogE.Error(this, "Welcome message was not expected, but is already visible");
                return;
            }

            // The block is kept in the field so FinishWelcomeMessage can later hide and remove it.
            _welcomeMessageBlock = UIBlock.SpawnAndShow<BasicUIBlock>("Tutorial/Welcome/WelcomeMessage", UIBlock.State.FadingInComplete, autoRemove: false);

            // The message is marked seen and saved as soon as it is shown, not when it is
            // finished, so it counts as seen even if Finish is never reached.
            welcomeMessageSeen = true;

            AnalyticsManager.instance.LogEvent("tutorial_welcomeMessage_show");
        }

        public void FinishWelcomeMessage()
        {
            // Guards against a Finish with nothing shown, such as a second click after the block
            // was already cleared.
            if (_welcomeMessageBlock == null)
            {
                LogE.Error(this, "Welcome message was expected, but is not visible");
                return;
            }

            _welcomeMessageBlock.HideAndRemove(animated: true);
            // Cleared so that a later Show can spawn a fresh block.
            _welcomeMessageBlock = null;

            AnalyticsManager.instance.LogEvent("tutorial_welcomeMessage_finish");
        }

        [Inspect]
        public void ShowDrumTutorial()
        {
            // The returned promise is not awaited: the tutorial is marked seen as soon as it
            // starts, and with no visibility guard, repeated calls present it again.
            _drumTutorial.Present();

            drumTutorialSeen = true;
        }

        [Inspect]
        public void ShowNightTutorial()
        {
            // Same pattern as the drum tutorial: presentation starts and the flag is saved
            // immediately.
            _nightTutorial.Present();

            nightTutorialSeen = true;
        }

        [Inspect]
        public void ShowNightUnlockedMessage()
        {
            if (_nightUnlockedMessageBlock != null)
            {
                LogE.Error(this, "Night Unlocked message was not expected, but is already visible");
                return;
            }

            _nightUnlockedMessageBlock = UIBlock.SpawnAndShow<BasicUIBlock>("Tutorial/NightUnlocked/NightUnlockedMessage", UIBlock.State.FadingInComplete, autoRemove: true);

            nightUnlockedMessageSeen = true;

            AnalyticsManager.instance.LogEvent("tutorial_nightUnlockedMessage_show");
        }

        /// <summary>
        /// Reached from NightUnlockedMessage's continue button.
        /// </summary>
        public void FinishNightUnlockedMessage()
        {
            if (_nightUnlockedMessageBlock == null)
            {
                LogE.Error(this, "Night unlocked message was expected, but is not visible");
                return;
            }

            _nightUnlockedMessageBlock.HideAndRemove(animated: true);
            _nightUnlockedMessageBlock = null;

            AnalyticsManager.instance.LogEvent("tutorial_nightUnlockedMessage_finish");
        }

        [Inspect]
        public void ShowOutOfStaminaMessage()
        {
            if (_outOfStaminaMessageBlock != null)
            {
                LogE.Error(this, "Out of stamina message was not expected, but is already visible");
                return;
            }

            _outOfStaminaMessageBlock = UIBlock.SpawnAndShow<BasicUIBlock>("Tutorial/OutOfStaminaTutorial/OutOfStaminaMessage", UIBlock.State.FadingInComplete, autoRemove: true);
            // The prefab must carry an OutOfStaminaMessage; otherwise GetComponent returns null
            // and the Animate call below fails.
            OutOfStaminaMessage message = _outOfStaminaMessageBlock.GetComponent<OutOfStaminaMessage>();
            message.Animate();

            outOfStaminaMessageSeen = true;

            AnalyticsManager.instance.LogEvent("tutorial_outOfStamina_show");
        }

        /// <summary>
        /// Reached from OutOfStaminaMessage's continue button.
        /// </summary>
        public void FinishOutOfStaminaMessage()
        {
            if (_outOfStaminaMessageBlock == null)
            {
                LogE.Error(this, "Out of stamina message was expected, but is not visible");
                return;
            }

            _outOfStaminaMessageBlock.HideAndRemove(animated: true);
            _outOfStaminaMessageBlock = null;

            AnalyticsManager.instance.LogEvent("tutorial_outOfStamina_finish");
        }

        [Inspect]
        public void ShowAdApologyMessage()
        {
            if (_adApologyMessageBlock != null)
            {
                LogE.Error(this, "Ad apology message was not expected, but is already visible");
                return;
            }

            _adApologyMessageBlock = UIBlock.SpawnAndShow<BasicUIBlock>("Tutorial/AdApologyTutorial/AdApologyMessage", UIBlock.State.FadingInComplete, autoRemove: true);

            adApologyMessageSeen = true;

            AnalyticsManager.instance.LogEvent("tutorial_adApology_show");
        }

        /// <summary>
        /// Reached from AdApologyMessage's accept button, which then expands the stamina UI and
        /// grants a soundstone.
        /// </summary>
        public void FinishAdApologyMessage()
        {
            if (_adApologyMessageBlock == null)
            {
                LogE.Error(this, "Ad apology message was expected, but is not visible");
                return;
            }

            _adApologyMessageBlock.HideAndRemove(animated: true);
            _adApologyMessageBlock = null;
            AnalyticsManager.instance.LogEvent("tutorial_adApology_finish");
        }

        [Inspect]
        public void ShowRatingRequest()
        {
            if (_ratingRequestMessageBlock != null)
            {
                LogE.Error(this, "Rating request message was not expected, but is already visible");
                return;
            }

            _ratingRequestMessageBlock = UIBlock.SpawnAndShow<BasicUIBlock>("Tutorial/RatingRequest/RatingRequestMessage", UIBlock.State.FadingInComplete, autoRemove: true);

            ratingRequestSeen = true;

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_show");
        }

        /// <summary>
        /// The done and no buttons on both the review branch and the feedback branch of the rating
        /// request end here.
        /// </summary>
        public void FinishRatingRequest()
        {
            if (_ratingRequestMessageBlock == null)
            {
                LogE.Error(this, "Rating request message was expected, but is not visible");
                return;
            }

            _ratingRequestMessageBlock.HideAndRemove(animated: true);
            _ratingRequestMessageBlock = null;

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_finish");
        }

        /// <summary>
        /// Unlike the other Show methods, this one reports the outcome: false if the prompt is
        /// already visible or there is no tracking consent, and true once it is spawned.
        /// </summary>
        [Inspect]
        public bool ShowNotificationRequest()
        {
            if (_notificationRequestMessageBlock != null)
            {
                LogE.Error(this, "Notification request message was not expected, but is already visible");
                return false;
            }

            // Without tracking consent the prompt is skipped and the seen flag stays unset, so a
            // later call can still show it.
            if (! PrivacyManager.instance.trackingConsented)
            {
                return false;
            }

            _notificationRequestMessageBlock = UIBlock.SpawnAndShow<BasicUIBlock>("Tutorial/NotificationRequest/NotificationRequestMessage", UIBlock.State.FadingInComplete, autoRemove: true);

            notificationRequestSeen = true;

            AnalyticsManager.instance.LogEvent("notificationRequest_show");

            return true;
        }

        /// <summary>
        /// Reached from NotificationRequestUI's dismiss button.
        /// </summary>
        public void FinishNotificationRequest()
        {
            if (_notificationRequestMessageBlock == null)
            {
                LogE.Error(this, "Notification request message was expected, but is not visible");
                return;
            }

            _notificationRequestMessageBlock.HideAndRemove(animated: true);
            _notificationRequestMessageBlock = null;

            AnalyticsManager.instance.LogEvent("notificationRequest_finish");
        }

        protected void OnConsentChanged(bool trackingConsented)
        {
            // Until the request has been seen, consent changes have no effect on notifications.
            if (! notificationRequestSeen)
            {
                return;
            }

            // After that, notifications follow consent both ways; for example, withdrawing consent
            // disables them.
            if (trackingConsented)
            {
                FirebaseNotificationManager.instance.EnableNotifications();
            }
            else
            {
                FirebaseNotificationManager.instance.DisableNotifications();
            }
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            Initialize();

            // Must be loaded before any seen-flag setter runs, since each setter writes to this
            // object and saves it.
            _userData = TutorialUserData.Get();

            // The fields are set directly, bypassing the setters, so loading does not trigger a
            // save.
            _welcomeMessageSeen = _userData.welcomeMessageSeen;
            _drumTutorialSeen = _userData.drumTutorialSeen;
            _nightTutorialSeen = _userData.nightTutorialSeen;
            _nightUnlockedMessageSeen = _userData.nightUnlockedMessageSeen;
            _outOfStaminaMessageSeen = _userData.outOfStaminaMessageSeen;
            _adApologyMessageSeen = _userData.adApologyMessageSeen;
            _ratingRequestSeen = _userData.ratingRequestSeen;
            _notificationRequestSeen = _userData.notificationRequestSeen;
        }
    }
}
