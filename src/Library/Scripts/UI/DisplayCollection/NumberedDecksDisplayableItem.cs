using Library.Scripts.UI.DisplayCollection.Tweens;

namespace Library.Scripts.UI.DisplayCollection {
	// The numbered deals screen (MainMenuManager.numberedDeckView).
	public class NumberedDecksDisplayableItem : TweenDisplayableItem {
	}
}
