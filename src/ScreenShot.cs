/*
 * Plays the win sound on the space key, and renders a camera into a temporary texture that is
 * returned and also saved as a PNG under the persistent data path.
 */
using FindingLoveGame;
using QFramework;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShot : AbstractFindLoveGameController
{

    private Image img;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            this.SendCommand(new PlaySoundCommand(SoundType.WinSound));
        }
    }

    public Texture2D TakeScreenShot(Camera camera, Rect rect)
    {

        // The render texture is sized to rect and has no depth buffer.
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        camera.targetTexture = rt;
        camera.Render();

        RenderTexture.active = rt;
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render texture, which is why rt is made active first.
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.GameObject.Destroy(rt);

        byte[] bytes = tex.EncodeToPNG();
        // The fixed file name means each capture overwrites the previous one.
        string filename = Application.persistentDataPath + @"/" + "screenshot.png";
        Debug.Log(filename);
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log("截屏了一张照片");

        return tex;
    }
}
