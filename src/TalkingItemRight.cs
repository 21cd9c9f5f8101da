/*
 * Sets the player's avatar from a texture as a full-size, centre-pivot sprite; a null texture is
 * logged and the current sprite is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkingItemRight : MonoBehaviour
{
    public Image playerHead;

    public void SetPlayerDataUI(Texture2D headTexture)
    {
        if (headTexture==null)
        {
            Debug.Log("头像为空");
            return;
        }
        
        playerHead.sprite = Sprite.Create(headTexture, new Rect(0, 0, headTexture.width, headTexture.height), new Vector2(0.5f, 0.5f));
    }
}
