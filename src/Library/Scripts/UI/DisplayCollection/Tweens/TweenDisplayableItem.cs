using UnityEngine;

namespace Library.Scripts.UI.DisplayCollection.Tweens {
	// A DisplayableItem that fades its CanvasGroup in and out.
	public class TweenDisplayableItem : DisplayableItem {
		[SerializeField]
		private float m_tweenTime = 0.25f;

		private float tweenTime {
			get { return m_tweenTime; }
		}

		protected virtual void OnEnable() {
			UpdateDisplay(visible, true);
		}

		protected virtual void OnDestroy() {
			LeanTween.cancel(gameObject);
		}

		protected virtual void OnValidate() {
		}

		protected override void UpdateDisplay(bool show, bool instant) {
			LeanTween.cancel(gameObject);

			canvasGroup.interactable = show;
			canvasGroup.blocksRaycasts = show;

			float alpha = show ? 1 : 0;
			if (instant || tweenTime <= 0 || Mathf.Approximately(canvasGroup.alpha, alpha)) {
				canvasGroup.alpha = alpha;
				return;
			}

			LeanTween.value(gameObject, new Color(1, 1, 1, canvasGroup.alpha), new Color(1, 1, 1, alpha), tweenTime)
				.setEase(LeanTweenType.easeOutCubic)
				.setOnUpdate((Color value) => { canvasGroup.alpha = value.a; })
				.setOnComplete(() => { canvasGroup.alpha = alpha; });
		}
	}
}
