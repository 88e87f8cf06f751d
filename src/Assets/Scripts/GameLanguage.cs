public enum GameLanguage {
	English,
	Korean,
	Chinese,
	ChineseSimplified,
	ChineseTraditional,
	Japanese,
	French,
	German,
	Spanish,
	Portugues,
	Italian,
	Russian,
	Arabic
}
