/*
 * Fades the screen with a full-size GUITexture. The static FadeIn and FadeOut set a flag and a
 * start colour, and Update then lerps the colour toward clear or black each frame until a
 * threshold ends the fade. The texture and flags are static and the texture is set in Awake, so
 * the static calls need an awakened instance in the scene.
 */
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour
{


    public float fadeSpeed = 1.5f;
    private static bool fadeIn = false;     
    private static bool fadeOut;          
    private static GUITexture fadeTexture;  

    void Awake()
    {
        fadeTexture = GetComponent<GUITexture>();
        fadeTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
    }


    void Update()
    {
        if (fadeIn)
            FadingIn();
        if (fadeOut)
            FadingOut();
    }

    public static void FadeIn()
    {
        fadeIn = true;
        fadeTexture.enabled = true;
        fadeTexture.color = Color.black;
    }

    public static void FadeOut()
    {
        fadeOut = true;
        fadeTexture.enabled = true;
        fadeTexture.color = Color.clear;
    }

    void FadeToClear()
    {
        // The factor fadeSpeed*deltaTime, e.g. 1.5*0.02=0.03, closes 3% of the remaining gap each
        // frame, so the colour nears the target without reaching it; hence the 0.05 and 0.95
        // cut-offs.
        fadeTexture.color = Color.Lerp(fadeTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
    }

    void FadeToBlack()
    {
        fadeTexture.color = Color.Lerp(fadeTexture.color, Color.black, fadeSpeed * Time.deltaTime);
    }

    void FadingIn()
    {
        FadeToClear();
        if (fadeTexture.color.a <= 0.05f)
        {
            fadeTexture.color = Color.clear;
            fadeTexture.enabled = false;
            fadeIn = false;
        }
    }

    public void FadingOut()
    {
        FadeToBlack();
        if (fadeTexture.color.a >= 0.95f)
        {
            fadeTexture.color = Color.black;
            // Unlike a finished fade-in, the texture stays enabled, so the screen remains black.
            fadeOut = false;
        }
    }

}
