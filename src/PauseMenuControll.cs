/*
 * Eases a current value toward a target set through SetAlpha and restyles the pause overlay from
 * it on each frame where the two differ. From 0 to 0.5 the backdrop fades in and the gameplay
 * buttons fade out. From 0.5 to 1 the lower panel slides up into place. Other scripts reach the
 * component through the static instance assigned in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuControll : MonoBehaviour {

    public static PauseMenuControll instance;
    private float alpha;
    [HideInInspector]
    public float alpha_current_state;

    public GameObject down;
    public GameObject back;
    public Image kick_button;
    public Image jump_button;
    public Image pause_button;
    public Text score_text;

    void Awake() {

        instance = this;

        SetAlpha(0);
        alpha_current_state = 0;
    }

    void Update() {

        // UpdateUI runs only while the value is still moving, so a settled menu does no UI work
        // per frame.
        if (alpha != alpha_current_state) {

            if (alpha_current_state < alpha) {
                // Moves 1.5 units per second and snaps to the target on overshoot, so a full 0 to
                // 1 change takes about 0.67 s.
                alpha_current_state += Time.deltaTime * 1.5f;
                if (alpha_current_state > alpha) {
                    alpha_current_state = alpha;
                }
            } else if (alpha_current_state > alpha) {
                alpha_current_state -= Time.deltaTime * 1.5f;
                if (alpha_current_state < alpha) {
                    alpha_current_state = alpha;
                }
            }

            UpdateUI();
        }
    }

    public void SetAlpha(int alpha) {
        this.alpha = alpha;
    }

    private void UpdateUI() {

        back.SetActive(alpha_current_state != 0);
        down.SetActive(alpha_current_state != 0);

        Color temp_color;

        if (alpha_current_state != 0) {

            temp_color = back.GetComponent<RawImage>().color;
            // The backdrop reaches its full 230/255 opacity once the state hits 0.5.
            temp_color.a = Mathf.Clamp01(alpha_current_state * 2) * 230f / 255f;
            back.GetComponent<RawImage>().color = temp_color;

            float aspect = (float)Screen.width / Screen.height;
            float min_aspect = 16f / 9f;

            float move = 900f;
            // On screens narrower than 16:9 the slide distance grows; at 4:3 it becomes 900 ×
            // 1.778 / 1.333 = 1200.
            if (aspect < min_aspect) {
                move *= min_aspect / aspect;
            }

            // The offset is -move at state 0.5 and 0 at state 1.
            down.
                GetComponent<RectTransform>().
                anchoredPosition3D =
                new Vector3(0f, -move * (Mathf.Clamp01(2.0f - alpha_current_state * 2)), 0);
        }

        temp_color = kick_button.color;
        temp_color.a = (1 - Mathf.Clamp01(alpha_current_state * 2)) * 150f / 255f;
        kick_button.color = temp_color;

        temp_color = kick_button.GetComponentInChildren<Text>().color;
        temp_color.a = (1 - Mathf.Clamp01(alpha_current_state * 2));
        kick_button.GetComponentInChildren<Text>().color = temp_color;

        temp_color = jump_button.color;
        temp_color.a = (1 - Mathf.Clamp01(alpha_current_state * 2)) * 150f / 255f;
        jump_button.color = temp_color;

        temp_color = jump_button.GetComponentInChildren<Text>().color;
        temp_color.a = (1 - Mathf.Clamp01(alpha_current_state * 2));
        jump_button.GetComponentInChildren<Text>().color = temp_color;

        // Score text goes from black at 0 to white at 1.
        score_text.color = new Color(alpha_current_state, alpha_current_state, alpha_current_state, 1);
        pause_button.color = new Color(1, 1, 1, (1 - Mathf.Clamp01(alpha_current_state * 2)));
    }
}
