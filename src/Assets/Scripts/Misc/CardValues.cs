public struct CardValues {
	public int suit;
	public int value;
}
