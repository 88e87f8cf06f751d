/*
 * Fills the area marked by three anchors with a grid of copies of one pattern sprite, and cycles
 * and saves the chosen pattern number. setPattern turns the number into a two-digit sprite name,
 * and initPattern destroys the old grid before building a new one. nextPattern and prevPattern
 * wrap the number and save it under a day or night key. setNightMode sets the shader's _Invert
 * flag and reloads the number saved for that mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Class used to setup Speed Up and Qualifier background patterns
/// </summary>
public class BGPatternBuilder : MonoBehaviour {
	public Transform Anchor_UL;
	public Transform Anchor_UR;
	public Transform Anchor_LL;
    public tk2dSprite templateSprite;

    /// <summary>
    /// Every tile made by initPattern, kept so the next rebuild can destroy it.
    /// </summary>
    private List<GameObject> sprites;

    public int numPatterns = 9;
	public string defaultPattern = "01";

	private bool nightMode;
	public Material invertableShader;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt curPattern = 1;

	// Use this for initialization
	void Awake()
    {
        sprites = new List<GameObject>();
    }

	void Start ()
    {
		curPattern = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("bgPattern", 1);
		setPattern((int)curPattern);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	public void nextPattern()
    {
        curPattern++;
		// Wraps past numPatterns back to 1; with the default of 9, pattern 9 moves to 1.
		if (curPattern > numPatterns)
        {
            curPattern = 1;
		}

		setPattern((int)curPattern);

		//Storage
		if(nightMode)
        {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bgPatternNight", (int)curPattern);
		}
        else
        {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bgPattern", (int)curPattern);
		}

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	void prevPattern()
    {
        curPattern--;
        if (curPattern == 0)
        {
            curPattern = numPatterns;
        }

		setPattern((int)curPattern);
		//Storage
		if(nightMode){
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bgPatternNight", (int)curPattern);
		}else{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bgPattern", (int)curPattern);
		}

		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}

	public void setPattern(int n)
    {
        curPattern = n;
        string patternName = n + string.Empty;
        // Pads to two digits: 3 becomes "03" and 12 stays "12", matching names such as the default
        // "01".
        if (n < 10)
        {
            patternName = "0" + patternName;
        }
        initPattern(patternName);
	}

	void initPattern(string pattern)
    {
        //destroy all sprites
        foreach (GameObject s in sprites)
        {
            Destroy(s);
        }
        sprites.Clear();

        //get the id and pin the parent sprite to it
		int id = templateSprite.GetSpriteIdByName(pattern);
		templateSprite.SetSprite(id);

        Bounds b = templateSprite.GetBounds();
		float xSize = b.extents.x * 2;
		float ySize = b.extents.y * 2;

		// Example: UL.x = -5, UR.x = 5 and xSize = 2 give (10 + 5) / 2 = 7.5, so 8 columns, which
		// are then doubled to 16. A height of 10 and ySize = 2 give 10 * 1.5 / 2 = 7.5, so 8 rows.
		int numX = Mathf.CeilToInt(((Anchor_UR.position.x * 2) - Anchor_UL.position.x) / (xSize));

		int numY = Mathf.CeilToInt(((this.Anchor_UL.position.y - Anchor_LL.position.y) * 1.5f) / (ySize));

		numX *= 2;
        for (int x = 0; x < numX; x++)
        {
            for (int y = 0; y < numY; y++)
            {
				Vector3 spritePos = Anchor_UL.position;
				// Rows start at this object's own height, not the upper anchor's, and step down by
				// one tile height each.
				spritePos.y = this.transform.position.y;
				spritePos.x += x * xSize;
				spritePos.y -= y * ySize;
                spritePos.z = 0;

                //create the sprite
				GameObject s = Instantiate(Resources.Load("PatternSprite"), spritePos, Quaternion.identity) as GameObject;

				s.GetComponent<tk2dSprite>().SetSprite(id);

				s.transform.parent = this.transform;

				// Tiles take the template's sorting layer so they draw in the same layer.
				s.GetComponent<Renderer>().sortingLayerID = templateSprite.GetComponent<Renderer>().sortingLayerID;

                //add the sprite to our list
                sprites.Add(s);
			}
		}
	}



	public void setNightMode(bool nightMode){
		if(nightMode){
			invertableShader.SetFloat ("_Invert", 1);
		}else{
			invertableShader.SetFloat ("_Invert", 0);
		}

		this.nightMode = nightMode;

		if(nightMode){
			// With nothing saved, night mode falls back to pattern 2 and day mode to 1.
			curPattern = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("bgPatternNight", 2);
		}else{
			curPattern = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("bgPattern", 1);
		}

		setPattern((int)curPattern);
	}
}
