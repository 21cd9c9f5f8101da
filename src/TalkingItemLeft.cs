/*
 * Incoming chat bubble. It shows either a text line with the sender's avatar, or an image view
 * whose setup is passed, with every argument, to am.SetTexture.
 */
using CALVADOR.Data;
using UnityEngine;
using UnityEngine.UI;

public class TalkingItemLeft : MonoBehaviour
{
    public GameObject textGo;

    public GameObject imgGo;

    public Text _chatText;

    public AmendmentImg am;
    
    public Image headIco;


    public void ShowTxtGo(string str,Texture2D headTexture)
    {
        textGo.gameObject.SetActive(true);
        _chatText.text = str;

        // A null texture keeps the current avatar; otherwise the whole texture becomes a
        // centre-pivot sprite.
        if (headTexture==null)
        {
            return;
        }
        headIco.sprite = Sprite.Create(headTexture, new Rect(0, 0, headTexture.width, headTexture.height), new Vector2(0.5f, 0.5f));
    }

    public void ShowImgGo(ClickEvent clickEvent,ChatDetails chatDetails,Texture2D _Texture,Texture2D sprite,ChatType chatType)
    {
        imgGo.gameObject.SetActive(true);
        am.SetTexture(clickEvent,chatDetails,_Texture,sprite,chatType);
    }
}
