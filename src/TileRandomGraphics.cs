/*
 * Picks a random sprite from the list for the tile's renderer on Awake; a null or empty list
 * leaves the sprite unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileRandomGraphics : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public List<Sprite> sprites;

    void Awake()
    {
        if(sprites != null && sprites.Count > 0)
        {
            spriteRenderer.sprite = sprites[Random.Range(0, sprites.Count)];
        }
    }

    public void OnDestroy()
    {
        spriteRenderer = null;
        sprites = null;
    }
}
