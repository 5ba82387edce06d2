/*
 * Wraps a whole texture in a sprite whose pivot is the texture's centre, at normalized coordinates
 * (0.5, 0.5).
 */
using UnityEngine;

public class AltasUtils
{
	/// <summary>
	/// 将一个图片转换成Sprite
	/// </summary>
	/// <param name="texture">原图片</param>
	/// <returns>转换后的Sprite</returns>
	public static Sprite CreateSpriteFromTexture(Texture2D texture) {
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.50f);
	}
}
