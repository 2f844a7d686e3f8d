// Stand-in for NGUI's widgets, atlas, slider, grid, table and sprite animation (no NGUI here, nothing is drawn): only their state.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int depth;
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	public void MakePixelPerfect() {}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UITexture : UIWidget {
	public Material material;
}

// The sprites an atlas holds, by name.
public class UIAtlas : MonoBehaviour {
	public List<string> spriteNames = new List<string>();
}

public class UISlider : MonoBehaviour {
	float value = 1f;

	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

// Active children in order: left to right, a new row below after maxPerLine (0: one row).
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	public void Reposition() {
		int i = 0;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeSelf) continue;
			int col = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(cellWidth * col, -cellHeight * row, t.localPosition.z);
			i++;
		}
	}
}

// The category table: the scripts hold it but never lay it out.
public class UITable : MonoBehaviour {}

// Steps the UISprite on its object through the atlas sprites named namePrefix + number, in number order.
public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix = "";
	public int framesPerSecond = 30;
	public bool loop = true;

	int index;
	float elapsed;
	UIAtlas cachedAtlas;
	string cachedPrefix;
	int cachedCount = -1;
	List<string> frames = new List<string>();

	public void Reset() { index = 0; elapsed = 0f; }

	void Update() {
		var sprite = GetComponent<UISprite>();
		if (sprite == null || sprite.atlas == null || framesPerSecond <= 0) return;
		var names = Frames(sprite.atlas);
		if (names.Count == 0) return;
		elapsed += Time.deltaTime;
		float frameTime = 1f / framesPerSecond;
		while (elapsed >= frameTime) {
			elapsed -= frameTime;
			index++;
		}
		index = loop ? index % names.Count : Mathf.Min(index, names.Count - 1);
		sprite.spriteName = names[index];
	}

	List<string> Frames(UIAtlas atlas) {
		if (atlas != cachedAtlas || namePrefix != cachedPrefix || atlas.spriteNames.Count != cachedCount) {
			cachedAtlas = atlas;
			cachedPrefix = namePrefix;
			cachedCount = atlas.spriteNames.Count;
			frames = atlas.spriteNames.FindAll(n => n.StartsWith(namePrefix ?? ""));
			frames.Sort((a, b) => {
				int c = Number(a).CompareTo(Number(b));
				return c != 0 ? c : string.CompareOrdinal(a, b);
			});
		}
		return frames;
	}
	long Number(string spriteName) {
		return long.TryParse(spriteName.Substring((namePrefix ?? "").Length), out var n) ? n : long.MaxValue;
	}
}
