using UnityEngine;
using ConfigSystem;
using AnalyticsSystem;
using AdvancedInspector;
using UserInterface;
using DG.Tweening;

namespace BellaLix
{
    public class RatingRequest : Behavior
    {
        [SerializeField]
        [NotNull]
        protected MessageUIBlock _messageBlock;

        [SerializeField]
        [NotNull]
        protected UIButton _reviewButton;

        [SerializeField]
        [NotNull]
        protected UIButton _noButton;

        [SerializeField]
        [NotNull]
        protected UnityEngine.UI.Image _reviewButtonIcon;

        [SerializeField]
        [NotNull]
        protected UnityEngine.UI.Image _reviewPendingIcon;

        protected string _iOSStoreReviewPageUrl;
        protected string _androidStoreReviewPageUrl;
        protected float _nativeReviewDialogDelay;

        public RatingRequest()
        {
        }

        public void OnEnjoyYesClicked()
        {
            _messageBlock.OpenPage(1);

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_enjoy_yes");
        }

        public void OnReviewClicked()
        {
#if UNITY_IOS
            OpenIOSStoreReviewPage();
#else
            OpenAndroidStoreReviewPage();
            _messageBlock.OpenPage(2);
#endif
            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_review_yes");
        }

        public void OnReviewDoneClicked()
        {
            TutorialManager.instance.FinishRatingRequest();

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_review_done");
        }

        public void OnReviewNoClicked()
        {
            TutorialManager.instance.FinishRatingRequest();

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_review_no");
        }

        public void OnEnjoyNoClicked()
        {
            _messageBlock.OpenPage(3);

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_enjoy_no");
        }

        public void OnFeedbackClicked()
        {
            FeedbackManager.instance.SendFeedback();
            _messageBlock.OpenPage(4);

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_feedback_yes");
        }

        public void OnFeedbackNoClicked()
        {
            TutorialManager.instance.FinishRatingRequest();

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_feedback_no");
        }

        public void OnFeedbackDoneClicked()
        {
            TutorialManager.instance.FinishRatingRequest();

            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_feedback_done");
        }

        protected void OpenIOSStoreReviewPage()
        {
            LogE.Log(this, "Attempting to open iOS store review page:", _iOSStoreReviewPageUrl);

            Application.OpenURL(_iOSStoreReviewPageUrl);
            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_review_openStore_iOS");
        }

        protected void OpenAndroidStoreReviewPage()
        {
            LogE.Log(this, "Attempting to open Android store review page", _androidStoreReviewPageUrl);
            Application.OpenURL(_androidStoreReviewPageUrl);
            AnalyticsManager.instance.LogEvent("tutorial_ratingRequest_review_openStore_android");
        }

        protected void DisableButtonsForNativeRatingRequest()
        {
            _reviewButton.interactable = false;
            _noButton.interactable = false;

            _reviewButtonIcon.enabled = false;
            _reviewPendingIcon.enabled = true;
        }

        protected void EnableButtonsAfterNativeRatingRequest()
        {
            _reviewButton.interactable = true;
            _noButton.interactable = true;

            _reviewButtonIcon.enabled = true;
            _reviewPendingIcon.enabled = false;
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            ApplyConfig();
        }

        protected override void OnEnable()
        {
            EnableButtonsAfterNativeRatingRequest();
        }


        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            _iOSStoreReviewPageUrl = ConfigManager.instance.String("ratingRequest.iOSStoreReviewPage", "https://store.example/app/id0000000000?action=write-review&mt=8");
            _androidStoreReviewPageUrl = ConfigManager.instance.String("ratingRequest.androidStoreReviewPage", "market://details?id=com.example.game");

            _nativeReviewDialogDelay = ConfigManager.instance.Float("ratingRequest.nativeReviewDialogDelay", 5f);
        }
    }
}
