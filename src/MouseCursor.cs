using UnityEngine;

public class MouseCursor : MonoBehaviour {

    public Texture MouseCursorText;

	// Use this for initialization
	void Start () {
        // Hotspot is half the texture size using integer division, e.g. 33 by 33 gives 16 by 16.
        var cursorOfset = new Vector2(MouseCursorText.width / 2, MouseCursorText.height / 2);
        Cursor.SetCursor(MouseCursorText, cursorOfset, CursorMode.Auto);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
