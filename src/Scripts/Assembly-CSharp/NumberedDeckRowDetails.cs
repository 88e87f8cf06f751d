/*
 * Immutable bundle of a DealsView, a first deck index and a card count, passed to
 * NumberedDeckRow.Initialize.
 */
using UnityEngine;

public class NumberedDeckRowDetails
{
	public DealsView dealsView { get; private set; }
	public int startDeckIndex { get; private set; }
	public int count { get; private set; }

	public NumberedDeckRowDetails(DealsView dealsView, int startDeckIndex, int count)
	{
		this.dealsView = dealsView;
		this.startDeckIndex = startDeckIndex;
		this.count = count;
	}
}
