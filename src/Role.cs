/*
 * Makes a character blink. While Blinking is set, Update adds frame time and, once it passes
 * FaceSpeed, toggles the curFace child, keeping it shown for 0.2 s and hidden for 1 or 2 s.
 * StartBlink resets both face sprites before blinking, and StopBlink leaves curFace visible. The
 * faces are cached in Start, so the blink calls need Start to have run.
 */
using UnityEngine;

public class Role : MonoBehaviour
{

    public Color color = Color.white;

    public bool canBlink;
    private bool Blinking;
    private bool show;
    private float time;

    public float posX = -100;

    private GameObject curFace;
    private GameObject preFace;

    private float FaceSpeed = 1f;

    void Start()
    {
        curFace = transform.Find("curFace").gameObject;
        preFace = transform.Find("preFace").gameObject;
    }

    void Update()
    {
        if (Blinking)
        {
            time = time + Time.deltaTime;

            if (time > FaceSpeed)
            {
                show = !show;
                curFace.SetActive(show);
                time = 0;

                if (show)
                {
                    FaceSpeed = 0.2f;
                }
                else
                {
                    // The integer overload of Range excludes its max, so the hidden pause is 1 or
                    // 2 seconds.
                    FaceSpeed = Random.Range(1, 3);
                }
            }
        }
    }

    void SetFace()
    {
        curFace.GetComponent<UISprite>().color = Color.white;
        curFace.GetComponent<UISprite>().spriteName = "2";
        preFace.GetComponent<UISprite>().spriteName = "1";
    }

    public void StartBlink()
    {
        SetFace();

        Blinking = true;

    }

    public void StopBlink()
    {

        Blinking = false;

        curFace.SetActive(true);

    }
}
