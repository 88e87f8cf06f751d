// The game's two scenes, "Loader" and "Main", built in code as the Unity scene files would hold them.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static FlipFlopHost.SceneKit;

namespace FlipFlopHost
{
	static partial class MainScene
	{
		public static void Register()
		{
			EngineHost.RegisterScene("Loader", BuildLoader);
			EngineHost.RegisterScene("Main", Build);
		}

		static void BuildLoader()
		{
			Camera();
			Loader loader = Add<Loader>("Loader");
			loader.loadingSlider = Add<Slider>("LoadingSlider", loader.transform);
		}

		internal static GameFontData fontData;

		// A static label shown in the player's language (TextLocalizator), with the Chinese font from GameFontData.
		static TextLocalizator Label(TMP_Text text, TextLocalizatorEnum.TextState key)
		{
			TextLocalizator l = Add<TextLocalizator>(text.gameObject);
			Set(l, "textKey", key);
			Set(l, "SmallSize", text.fontSize * 0.8f);
			Set(l, "SmallSize2", text.fontSize * 0.7f);
			l.gameFontData = fontData;
			return l;
		}

		static Camera Camera()
		{
			GameObject go = Obj("Main Camera", null, 0f, 0f);
			go.tag = "MainCamera";
			go.transform.localPosition = new Vector3(0f, 0f, -10f);
			return Add<Camera>(go);
		}

		// Every area first makes its objects, then joins them to the other areas' objects.
		static void Build()
		{
			Camera();
			// The fonts of every label (TextLocalizator, LocalizationText).
			fontData = ScriptableObject.CreateInstance<GameFontData>();
			fontData.name = "GameFontData";
			fontData.English = ScriptableObject.CreateInstance<TMP_FontAsset>();
			fontData.English.name = "English SDF";
			fontData.ChineseSimplified = ScriptableObject.CreateInstance<TMP_FontAsset>();
			fontData.ChineseSimplified.name = "ChineseSimplified SDF";
			BuildGame();
			BuildMenus();
			BuildServices();
			BuildDeals();
			WireGame();
			WireMenus();
			WireServices();
			WireDeals();
		}
	}
}
