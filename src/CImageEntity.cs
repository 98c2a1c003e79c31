using UnityEngine;

/// <summary>
/// An entity with a picture, found in the spritesheet at SpritesheetPath. The art is not shipped:
/// the picture is a blank sprite named after the entity's key.
/// </summary>
public class CImageEntity : CEntity
{
	public string SpritesheetPath;
	public string KeyLocation;

	private Sprite m_sprite;

	public Sprite Sprite
	{
		get
		{
			if (m_sprite == null)
			{
				m_sprite = new Sprite();
				m_sprite.name = Key;
			}
			return m_sprite;
		}
	}
}
