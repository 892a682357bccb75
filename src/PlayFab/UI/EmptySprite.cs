using UnityEngine;

namespace PlayFab.UI
{
    /**
		 * <summary>
		 * Provides a 1x1 single-colored white sprite;
		 * Used by ChartImage instances where user has not supplied any sprites
		 * </summary>
		 */
    public static class EmptySprite
    {
        private static Sprite instance;

        public static Sprite Get()
        {
            // Unity's null check is also true for a destroyed sprite, so a destroyed instance is
            // rebuilt.
            if (instance == null)
            {
                instance = OnePixelWhiteSprite();
            }
            return instance;
        }

        private static Sprite OnePixelWhiteSprite()
        {
            Texture2D texture = new Texture2D(1, 1);
            texture.SetPixel(0, 0, Color.white);
            // Apply uploads the pixel change. Without it the sprite would not show the white
            // pixel.
            texture.Apply();

            // A pivot of Vector2.zero puts the pivot at the bottom-left corner.
            return Sprite.Create(texture, new Rect(0, 0, 1, 1), Vector2.zero);
        }
    }
}
