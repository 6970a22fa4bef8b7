// A stand-in for the NGUI widgets that the scripts use. Not NGUI; only the members the scripts call.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = string.Empty;
}

// Lays its children out in rows on its next Update after repositionNow is set, then clears it.
public class UIGrid : MonoBehaviour {
	public bool repositionNow;
	const float cellHeight = 1;

	void Update () {
		if (!repositionNow) return;
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).position = new Vector3(0, -i * cellHeight, 0);
		}
		repositionNow = false;
	}
}

public class UIDraggablePanel : MonoBehaviour {
}

public class UIDragPanelContents : MonoBehaviour {
	public UIDraggablePanel draggablePanel;
}
