using UnityEngine;

public class DesativadorShield : MonoBehaviour
{
    public static bool isShield;
    public static float timer;
    public static float timerOficial = 5f;

    void Awake()
    {
        isShield = false;
        timer = timerOficial;
    }

    void Update()
    {
        // Up only from its first frame, so the first pickup, which turns it on, adds no second period.
        isShield = true;
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            isShield = false;
            timer = timerOficial;
            gameObject.SetActive(false);
        }
    }
}
