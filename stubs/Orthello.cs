// Stand-in for Orthello, the 2D sprite add-on, which cannot be had here: a sprite's position and size are its
// transform's position and scale (x, y); alpha runs from 0 to 1; a draggable sprite held by the mouse follows it.
using UnityEngine;

public class OTSprite : MonoBehaviour
{
	public int frameIndex;
	public Texture2D texture;
	public bool draggable;
	float opacity = 1;
	bool held;
	Vector3 mouse;

	public float alpha
	{
		get { return opacity; }
		set { opacity = System.Math.Clamp(value, 0f, 1f); }
	}

	public Vector2 position
	{
		get { return new Vector2(transform.position.x, transform.position.y); }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}

	public Vector2 size
	{
		get { return new Vector2(transform.localScale.x, transform.localScale.y); }
		set { transform.localScale = new Vector3(value.x, value.y, transform.localScale.z); }
	}

	void OnMouseDown()
	{
		held = draggable;
		mouse = Input.mousePosition;
	}

	void OnMouseUp()
	{
		held = false;
	}

	void Update()
	{
		if (!held)
			return;
		transform.position += Input.mousePosition - mouse;
		mouse = Input.mousePosition;
	}
}

public class OTTextSprite : OTSprite
{
	public string text;
	public Color tintColor;
}
