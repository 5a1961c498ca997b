/*
 * Fades an image between transparent white and opaque white over a given duration. Fade sets the
 * direction and resets progress, then Update steps it by deltaTime/duration each frame until it
 * leaves the 0–1 range.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    public Image img;
    public static FadeManager Instance { get; set; }

    private bool isFading;
    private float transition;
    private bool isShowing;
    private float duration;

    void Awake()
    {
        Instance = this;
    }

    public void Fade(bool showing, float duration)
    {
        isShowing = showing;
        isFading = true;
        this.duration = duration;
        transition = (isShowing) ? 0 : 1;
    }

    private void Update()
    {
        if (!isFading)
            return;

        transition += (isShowing) ? Time.deltaTime * (1 / duration) : -Time.deltaTime * (1 / duration);
        img.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, transition);

        // Color.Lerp clamps progress, so overshooting past 1 or below 0 still shows the end color.
        if (transition > 1 || transition < 0)
            isFading = false;
    }
}
