/*
 * Fades an overlay in and out. ShowAdd and HideAdd set a target level of 1 or 0, and Update moves
 * the current level toward it at 1.5 per second. UpdateImages applies that level as the alpha of
 * the first child's RawImage and as the scale of that child's own first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvertismentControll : MonoBehaviour
{
    public static AdvertismentControll instance;
    private float current;
    private float target;

    [HideInInspector]
    public bool isShowing;

    void Awake()
    {
        instance = this;

        isShowing = false;
        current = 0;
        target = 0;
        UpdateImages();
    }

    // Update is called once per frame
    void Update()
    {
        if(current != target)
        {
            if (current < target)
            {
                current += Time.deltaTime * 1.5f;
                // Clamp so the step never overshoots the target. At 1.5 per second, a full fade
                // from 0 to 1 takes about two thirds of a second.
                if (current > target)
                    current = target;
            }
            else if (current > target)
            {
                current -= Time.deltaTime * 1.5f;
                if (current < target)
                    current = target;
            }
            UpdateImages();
        }
    }

    public void ShowAdd()
    {
        target = 1;
        isShowing = true;
    }

    public void HideAdd()
    {
        target = 0;
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    void UpdateImages()
    {
        // isShowing is cleared only here, once the fade-out has reached exactly 0, so it stays
        // true for the whole hide animation.
        if(current == 0)
        {
            isShowing = false;
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(true);
            Color c = transform.GetChild(0).GetComponent<RawImage>().color;
            c.a = current;
            transform.GetChild(0).GetComponent<RawImage>().color = c;
            transform.GetChild(0).GetChild(0).localScale = Vector3.one * current;
        }
    }
}
