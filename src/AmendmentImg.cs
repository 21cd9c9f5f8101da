/*
 * Shows a chat image and a sender avatar as UI sprites. SetTexture stores the click handler, the
 * chat record and the chat type, rescales both textures on the GPU through ReSetTextureSize, and
 * wraps each result in a centred sprite. A later button click hands the stored chat record back to
 * the click handler, so SetTexture must run before OnClickButton.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR.Data;

public class AmendmentImg : MonoBehaviour
{
    public ChatType _chatType;
    private Texture2D texture;

    /// <summary>
    /// Target size in pixels for the chat image. The source is stretched to exactly this size, so a
    /// 1000x1000 picture becomes 500x200 and its aspect ratio changes.
    /// </summary>
    public int newWidth = 500;

    public int newHeight = 200;

    public Image _img;

    private Texture2D headTexture;
    public Image _head;



    ChatDetails _chatDetails;
    ClickEvent _clickEvent;
    public void SetTexture(ClickEvent clickEvent,ChatDetails chatDetails, Texture2D _Texture, Texture2D head,ChatType chatType)
    {
        _chatDetails = chatDetails;
        _clickEvent = clickEvent;
        _chatType = chatType;
        texture = ReSetTextureSize(_Texture, newWidth, newHeight);
        // The avatar always uses a fixed 85x85 size and ignores the public size fields.
        headTexture = ReSetTextureSize(head, 85, 85);

        _img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));  
        _head.sprite= Sprite.Create(headTexture, new Rect(0, 0, headTexture.width, headTexture.height), new Vector2(0.5f, 0.5f));
    }

    public void OnClickButton()
    {
        _clickEvent.OnShowImgOrVideo(_chatDetails);
    }

        /// <summary>
        /// Resizes by drawing the source onto a full-viewport quad in a temporary render texture,
        /// then reading the pixels back into a new readable Texture2D. The render texture and
        /// material are destroyed before returning; the returned texture belongs to the caller.
        /// </summary>
        public static Texture2D ReSetTextureSize(Texture2D tex, int width, int height)
        {
            RenderTexture rt = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);
            rt.Create();
            Graphics.SetRenderTarget(rt);
            GL.PushMatrix();
            // Clears colour and depth to transparent black before drawing.
            GL.Clear(true, true, Color.clear);
            GL.PopMatrix();
            Material mm = new Material(Shader.Find("Unlit/Transparent"));
            mm.mainTexture = tex;
 Graphics.SetRenderTarget(rt);
            GL.PushMatrix();
            // The orthographic projection maps the unit square to the whole render target, so
            // vertices at 0 and 1 span its full width and height.
            GL.LoadOrtho();
            mm.SetPass(0);
            GL.Begin(GL.QUADS);

            GL.TexCoord2(0f, 0f);
            GL.Vertex3(0f, 0f, 0f);

            GL.TexCoord2(0f, 1f);
            GL.Vertex3(0f, 1f, 0f);

            GL.TexCoord2(1f, 1f);
            GL.Vertex3(1f, 1f, 0);

            GL.TexCoord2(1f, 0f);
            GL.Vertex3(1f, 0f, 0f);

            GL.End();
            GL.PopMatrix();
            Texture2D texture = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            // ReadPixels copies from the active render texture, so rt must be made active first
            // and reset to null afterwards.
            RenderTexture.active = rt;
            texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
            texture.Apply();
            RenderTexture.active = null;
            Destroy(rt);
            Destroy(mm);
            return texture;
        }

    
}
