/*
 * Builds one palette per pixel row of a texture and tracks the active palette and back palette
 * indices. Applying a palette saves both indices to PlayerPrefs and redraws every card in
 * manager.allCards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorPalette : MonoBehaviour {
	public Texture2D             image;
	public Camera                mainCamera;
	public UpDownManager         manager;

	[HideInInspector]
	public List<Palette>         palettes;

	public int                   curPalette;

	public int                   curBackPalette;

	void Awake() {
		palettes = new List<Palette>();

		// Rows are read from the top down, so palette 0 is the texture's top row. Each row needs
		// at least six pixels: five suit colours, then the background.
		for (int y = image.height-1; y >= 0; y--) {
			Palette p = new Palette();
			p.suits = new Color[5];
			for (int x = 0; x < 5; x++) {
				p.suits[x] = image.GetPixel(x,y);
			}
			p.background = image.GetPixel(5,y);
			
			palettes.Add(p);
		}
	}

	void Start() {
		curBackPalette = PlayerPrefs.GetInt("curBackPalette", 0);
		// Awake has already filled palettes by now. The saved index defaults to 7 and must be
		// below the row count.
		setPaletteColors(PlayerPrefs.GetInt("palette", 7));
	}

	public void nextPalette() {
		curPalette++;
		if(curPalette == palettes.Count) {
			curPalette = 0;
		}
		setPaletteColors(curPalette);
	}

	public void nextBackPalette() {
		curBackPalette++;
		if(curBackPalette == palettes.Count) {
			curBackPalette = 0;
		}
		setPaletteColors(curPalette);
	}

	public void setPaletteColors(int curPalette) {
		this.curPalette = curPalette;
		PlayerPrefs.SetInt("curBackPalette", curBackPalette);
		PlayerPrefs.SetInt("palette", curPalette);
		PlayerPrefs.Save();
		foreach(CardInfo c in manager.allCards) {
			c.setupCardArt();
		}
	}

	public Color getColorForSuit(int suit) {
		return palettes[curPalette].suits[suit];
	}

	public struct Palette {
		public Color[] suits;
		public Color background;
	}
}
