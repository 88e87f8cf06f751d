using System.Linq;
using UnityEngine;
using Xunit;

namespace FlipFlop.Tests
{
	public class DeckTests : Harness
	{
		[Fact]
		public void FourSuitDeckHoldsThirteenOfEachSuitAndRepeatsForASeed()
		{
			var deck = new Deck();
			Random.InitState(7);
			deck.setupNewDeck(4, 4);
			string first = string.Join(",", deck.deck.Select(c => c.suit + ":" + c.value));
			Assert.Equal(52, deck.deck.Count);
			Assert.All(Enumerable.Range(1, 13), v => Assert.Equal(4, deck.deck.Count(c => c.value == v)));
			Assert.All(Enumerable.Range(0, 4), s => Assert.Equal(13, deck.deck.Count(c => c.suit == s)));
			Random.InitState(7);
			deck.setupNewDeck(4, 4);
			Assert.Equal(first, string.Join(",", deck.deck.Select(c => c.suit + ":" + c.value)));
		}
	}
}
