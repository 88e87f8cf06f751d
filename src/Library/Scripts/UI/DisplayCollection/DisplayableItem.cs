using System;
using UnityEngine;
using UnityEngine.Events;

namespace Library.Scripts.UI.DisplayCollection {
	// Showing activates the GameObject (so the views under it wake) and lets its CanvasGroup show it
	// and take input. Hiding only turns the CanvasGroup off: the GameObject stays active, so the
	// coroutines running under it (DealsView.PlayGameAsync) go on.
	public class DisplayableItem : MonoBehaviour {
		[Serializable]
		public class VisibilityUpdatedEvent : UnityEvent<DisplayableItem> {}

		[SerializeField]
		private VisibilityUpdatedEvent m_visibilityUpdated = new VisibilityUpdatedEvent();

		private bool m_visible = true;
		private CanvasGroup m_canvasGroup;

		public VisibilityUpdatedEvent visibilityUpdated {
			get { return m_visibilityUpdated; }
		}

		public bool visible {
			get { return m_visible && gameObject.activeInHierarchy; }
			set {
				bool wasVisible = visible;

				m_visible = value;

				if (value && !gameObject.activeSelf)
					gameObject.SetActive(true);

				UpdateDisplay(value, false);

				if (wasVisible != visible)
					visibilityUpdated.Invoke(this);
			}
		}

		protected CanvasGroup canvasGroup {
			get {
				if (!m_canvasGroup) {
					m_canvasGroup = GetComponent<CanvasGroup>();
					if (!m_canvasGroup)
						m_canvasGroup = gameObject.AddComponent<CanvasGroup>();
				}
				return m_canvasGroup;
			}
		}

		public void Show() {
			visible = true;
		}

		public void Hide() {
			visible = false;
		}

		protected virtual void Awake() {
			UpdateDisplay(m_visible, true);
		}

		protected virtual void UpdateDisplay(bool show, bool instant) {
			canvasGroup.alpha = show ? 1 : 0;
			canvasGroup.interactable = show;
			canvasGroup.blocksRaycasts = show;
		}
	}
}
