/*
 * Shows a suit's numbered decks as a scrolling list of rows, with five decks per row, using a
 * small recycled pool of row objects. When content scrolls past either end of the pool, a row
 * moves from one end of the linked list to the other. It is reinitialized with the data for its
 * new index, and the layout group shifts one row height so nothing visibly jumps. Each LateUpdate
 * resizes the content and snaps slow scrolling to row boundaries. It then recycles rows and
 * refreshes the deck range label.
 */
using System.Collections.Generic;
using DG.Tweening;
using PridaLia;
using UICircularProgressBar;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NumberedDecksScrollView : Singleton<NumberedDecksScrollView> {
	private const float MinScrollSpeedBeforeSnappingToPosition = 500f;
	/// <summary>
	/// The square of 500, compared against velocity.sqrMagnitude so no square root is needed.
	/// </summary>
	private const float MinScrollSpeedBeforeSnappingToPositionSqrd = 250000f;

	[SerializeField] private RectTransform m_viewportRectTransform;
	[SerializeField] private RectTransform m_content;
	[SerializeField] private GridLayoutGroup m_layoutGroup;
	[SerializeField] private NumberedDeckRow m_numberedDeckRowPrefab;
	[SerializeField] private DealsView m_dealsView;
	[SerializeField] private TMPro.TMP_Text m_deckRangeText;

	private RectTransform viewportRectTransform { get {return m_viewportRectTransform;} }
	private RectTransform content { get {return (!!m_content) ? m_content : (m_content = GetComponent<RectTransform>());} }
	private GridLayoutGroup layoutGroup { get {return m_layoutGroup;} }
	private NumberedDeckRow numberedDeckRowPrefab { get {return m_numberedDeckRowPrefab;} }
	private DealsView dealsView { get {return (!!m_dealsView) ? m_dealsView : (m_dealsView = GetComponent<DealsView>());} }
	private TMPro.TMP_Text deckRangeText { get {return m_deckRangeText;} }
	private NumberedDeckDetails numberedDeckDetails { get {return dealsView.suitInfo.numberedDeckDetails;} }
	private LinkedList<NumberedDeckRow> numberedDeckRows { get {return m_numberedDeckRows;} }
	private ScrollRect scrollRect { get {return (!!m_scrollRect) ? m_scrollRect : (m_scrollRect = GetComponent<ScrollRect>());} }

	/// <summary>
	/// Distance from one row to the next. Every row index in this class is converted to a position
	/// with this value.
	/// </summary>
	private float layoutGroupSize { get {return layoutGroup.cellSize.y + layoutGroup.spacing.y;} }

	private int topRowIndex { get; set; }
	private float lastScrollTime { get; set; }

	/// <summary>
	/// The rows' visible offset. The recycling thresholds in UpdateTournamentViews are tested
	/// against it.
	/// </summary>
	private float yLayoutPosition { get {return layoutGroup.transform.localPosition.y + content.localPosition.y;} }

	private LinkedList<NumberedDeckRow> m_numberedDeckRows = new LinkedList<NumberedDeckRow>();
	private ScrollRect m_scrollRect;

	public NumberedDecksScrollView() {}

	private void Start() {
		InitializeEntries();
		UpdateDeckRangeText();
	}

	private void InitializeEntries() {
		// Forces the layout to run so the viewport rect has its real size before it is measured.
		Canvas.ForceUpdateCanvases();

		// Example: an 800-high viewport with 150 cells and 10 spacing gives 5 + 2 = 7, and the
		// inclusive loop creates 8 rows.
		int initialEntries = (int)(viewportRectTransform.rect.size.y/layoutGroupSize) + 2;

		for (int i = 0; i <= initialEntries; i++) {
			NumberedDeckRow numberedDeckRow = Instantiate(numberedDeckRowPrefab, layoutGroup.transform);
			numberedDeckRows.AddLast(numberedDeckRow);
		}

		topRowIndex = 0;

		SetTournamentViews();
	}

	private void UpdateDeckRangeText() {
		// Rounds the content offset to a row. Overscrolling above the top gives a negative value,
		// which is clamped to 0.
		int topRow = Mathf.RoundToInt(content.transform.localPosition.y/(layoutGroup.cellSize.y + layoutGroup.spacing.y));
		topRow = Mathf.Max(topRow, 0);

		// Example: topRow 3 gives "#16 - 25". The upper end is capped at MaxGames.
		deckRangeText.text = string.Format(LocalizationText.Instance.GetText("Decks") + " #{0} - {1}", (5*topRow)+1, Mathf.Min(5*(2+topRow), NumberedDecksManager.MaxGames));
		LocalizationText.Instance.SetTextSize((TMPro.TextMeshProUGUI)deckRangeText);
	}

	private void SetTournamentViews() {
		UpdateSize();
		UpdatePositionToLastSolved();

		int entryIndex = topRowIndex;

		// save for ContinueGame
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(dealsView.suitId, entryIndex);

		foreach (NumberedDeckRow numberedDeckRow in numberedDeckRows) {
			// When there are fewer data rows than pooled rows, the extra rows are left as they
			// were instantiated.
			if (entryIndex >= numberedDeckDetails.rowCount) {
				break;
			}

			numberedDeckRow.Initialize(numberedDeckDetails.GetRow(entryIndex));

			entryIndex++;
		}
	}

	/// <summary>
	/// Size comes before snapping and recycling so that both work with the current unlocked count.
	/// </summary>
	private void LateUpdate() {
		UpdateSize();
		LerpPosition();
		UpdateTournamentViews();
		UpdateDeckRangeText();
	}

	private void UpdateSize() {
		// Example: 23 unlocked games give ceil(4.6) = 5 rows, so with a 160 step the height is
		// 800.
		content.sizeDelta = new Vector2(0, Mathf.CeilToInt(NumberedDecksManager.Instance.unlockedGames/5f) * layoutGroupSize);
	}

	private void UpdatePositionToLastSolved() {
		// Scrolls so the row holding the highest solved deck sits at the top. Deck 12 gives
		// ceil(2.4) - 1 = 2 rows. Deck 0 clamps to 0.
		content.localPosition = new Vector2(0, Mathf.Max(0, Mathf.CeilToInt(numberedDeckDetails.highestSolvedDeck/5f)-1) * layoutGroupSize);
	}

	private void LerpPosition() {
		// While the list is flung faster than 500 units per second, it scrolls freely with no
		// snapping.
		if (scrollRect.velocity.sqrMagnitude >= MinScrollSpeedBeforeSnappingToPositionSqrd) {
			return;
		}

		Vector3 localPosition = content.localPosition;
		// The eased target is used only to work out a velocity. The position itself is never
		// written back.
		localPosition.y = Mathf.Lerp(localPosition.y, layoutGroupSize * Mathf.Round(localPosition.y/layoutGroupSize), 20*Time.deltaTime);

		// Steers the ScrollRect velocity toward the speed that would reach the nearest row
		// boundary, so the ScrollRect moves the content itself.
		scrollRect.velocity = scrollRect.velocity.NewY(Mathf.Lerp(scrollRect.velocity.y, (localPosition.y-content.localPosition.y)/Time.deltaTime, 5*Time.deltaTime));
	}

	private void UpdateTournamentViews() {
		// The rows have drifted below the top edge while earlier rows exist. The last row moves to
		// the front, takes the previous index, and the group rises one step to keep the rows in
		// place on screen.
		while (yLayoutPosition < -10.0f && topRowIndex > 0) {
			NumberedDeckRow lastNumberedDeckRow = numberedDeckRows.Last.Value;
			lastNumberedDeckRow.transform.SetAsFirstSibling();
			numberedDeckRows.RemoveLast();
			numberedDeckRows.AddFirst(lastNumberedDeckRow);

			topRowIndex--;

			lastNumberedDeckRow.Initialize(numberedDeckDetails.GetRow(topRowIndex));
			layoutGroup.transform.localPosition += new Vector3(0, layoutGroupSize);
		}

		// The rows have moved more than one step plus 100 units above the top. The first row moves
		// to the end, but only while the last pooled index stays below unlockedGames/5, which uses
		// integer division.
		while (yLayoutPosition - layoutGroupSize > 100.0f && topRowIndex+numberedDeckRows.Count-1 < NumberedDecksManager.Instance.unlockedGames/5) {
			NumberedDeckRow firstNumberedDeckRow = numberedDeckRows.First.Value;
			firstNumberedDeckRow.transform.SetAsLastSibling();
			numberedDeckRows.RemoveFirst();
			numberedDeckRows.AddLast(firstNumberedDeckRow);

			topRowIndex++;
			
			Debug.Log("topRowIndex++"+topRowIndex);
			// The recycled row now holds the highest index in the pool.
			firstNumberedDeckRow.Initialize(numberedDeckDetails.GetRow(topRowIndex+numberedDeckRows.Count-1));
			layoutGroup.transform.localPosition -= new Vector3(0, layoutGroupSize);
		}
	}

	// needed for inspector
	public void GetTopRowIndex(int index) {}
}
