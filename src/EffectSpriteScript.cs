using UnityEngine;

/// <summary>
/// An effect that shows one sprite of the atlas, drawn at SCALE times its size.
/// </summary>
public class EffectSpriteScript : EffectBaseScript
{
	public float SCALE = 1f;

	public void SetSpriteName(string spriteName)
	{
		GetComponent<UISprite>().spriteName = spriteName;
		transform.localScale = new Vector3(SCALE, SCALE, 1f);
	}

	public Vector2 GetSpriteSize()
	{
		UISprite sprite = GetComponent<UISprite>();
		return new Vector2(sprite.width * SCALE, sprite.height * SCALE);
	}

	public void SetDepth(int depth)
	{
		GetComponent<UISprite>().depth = depth;
	}
}
