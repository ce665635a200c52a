/*
 * Poses a 2D jointed figure every frame, including in the editor. While playing, it picks a
 * motion: always Run for the menu character, otherwise the motion reported by PlayerControll or
 * ZombieControll once the game has started. It asks PlayerAnimation for each joint angle at the
 * current animation time, then advances that time by frame time scaled by game speed and a
 * per-character factor. Finally it rotates each part and places it from its parent joint using
 * fixed segment lengths.
 */
using UnityEngine;

/// <summary>
/// In the editor, update stays false, so the figure is posed from the angle fields exactly as set
/// in the inspector.
/// </summary>
[ExecuteInEditMode]
public class BodyControll : MonoBehaviour
{
    public Transform head;
    public Transform body;

    public Transform upper_arm_right;
    public Transform lower_arm_right;

    public Transform upper_arm_left;
    public Transform lower_arm_left;

    public Transform upper_leg_right;
    public Transform lower_leg_right;

    public Transform upper_leg_left;
    public Transform lower_leg_left;

    /// <summary>
    /// Joint angles in degrees, applied as world z rotation; they are overwritten each frame while
    /// animating and used as they stand otherwise.
    /// </summary>
    public float body_angle;
    public float upper_arm_right_angle;
    public float lower_arm_right_angle;
    public float upper_arm_left_angle;
    public float lower_arm_left_angle;
    public float upper_leg_right_angle;
    public float lower_leg_right_angle;
    public float upper_leg_left_angle;
    public float lower_leg_left_angle;

    /// <summary>
    /// Position in the current motion's cycle; it is reset to 0 whenever the motion changes, so a
    /// new motion starts from its beginning.
    /// </summary>
    private float animation_time;

    public MotionMode last_motion;
    public CharacterType character;
    public MoveDirection move_dir;

    void Update()
    {
        bool update = false;
        float speed = 1;
        // Defaults for frames that don't animate; the menu character uses 7, and in-game
        // characters use GameControll's speed.
        float game_speed = 10;

        if (Application.isPlaying)
        {
            if (character == CharacterType.PlayerMenu)
            {
                update = true;
                last_motion = MotionMode.Run;
                game_speed = 7f;
            }
            else if (GameControll.game_started)
            {
                if (character == CharacterType.Player)
                {
                    if (last_motion != GetComponent<PlayerControll>().motion)
                        animation_time = 0;
                    last_motion = GetComponent<PlayerControll>().motion;
                    speed = 1f;
                }
                else if (character == CharacterType.Zombie)
                {
                    if (last_motion != GetComponent<ZombieControll>().motion)
                        animation_time = 0;
                    last_motion = GetComponent<ZombieControll>().motion;
                    // Zombies cycle their motion at 0.15 of the player's rate at the same game
                    // speed.
                    speed = 0.15f;
                }
                update = true;
                game_speed = GameControll.instance.GetSpeed();
            }
        }

        if(update)
        {
            // PlayerAnimation.move_dir is static and shared by every body, so it is set from this
            // body just before this body's angles are queried.
            PlayerAnimation.move_dir = move_dir;

            body_angle = PlayerAnimation.GetBodyAngle(last_motion.ToString(), animation_time);
            upper_arm_right_angle = PlayerAnimation.GetUpperArmRightAngle(last_motion.ToString(), animation_time);
            lower_arm_right_angle = PlayerAnimation.GetLowerArmRightAngle(last_motion.ToString(), animation_time);
            upper_arm_left_angle = PlayerAnimation.GetUpperArmLeftAngle(last_motion.ToString(), animation_time);
            lower_arm_left_angle = PlayerAnimation.GetLowerArmLeftAngle(last_motion.ToString(), animation_time);
            upper_leg_right_angle = PlayerAnimation.GetUpperLegRightAngle(last_motion.ToString(), animation_time);
            lower_leg_right_angle = PlayerAnimation.GetLowerLegRightAngle(last_motion.ToString(), animation_time);
            upper_leg_left_angle = PlayerAnimation.GetUpperLegLeftAngle(last_motion.ToString(), animation_time);
            lower_leg_left_angle = PlayerAnimation.GetLowerLegLeftAngle(last_motion.ToString(), animation_time);

            // Example: at 60 fps with game_speed 10 and speed 1, the time grows by 0.5 per frame,
            // while a zombie at the same game speed gains 0.075.
            animation_time += Time.deltaTime * 3f * game_speed * speed;
        }

        // eulerAngles sets world rotation, so every part's angle is absolute, not relative to the
        // body or to its upper segment.
        body.eulerAngles = new Vector3(0, 0, body_angle);
        body.localPosition = Vector3.zero;

        head.eulerAngles = Vector3.zero;
        // The head sits 0.2 plus three times its own x scale along the body's up direction. Sin
        // and cos of body_angle in radians split that length into x and y offsets; at angle 0 the
        // offset is straight up.
        head.localPosition = new Vector3(-(0.2f + (3f * head.localScale.x)) * Mathf.Sin(body_angle / 180f * Mathf.PI), (0.2f + (3f * head.localScale.x)) * Mathf.Cos(body_angle / 180f * Mathf.PI), 0);

        upper_arm_right.eulerAngles = new Vector3(0, 0, upper_arm_right_angle);
        // The shoulder is 0.2 up the body axis, and the upper arm's centre lies a further 0.1
        // along the arm's own downward direction.
        upper_arm_right.localPosition = new Vector3(-0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), 0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            new Vector3(0.1f * Mathf.Sin(upper_arm_right_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_arm_right_angle / 180f * Mathf.PI),0);

        lower_arm_right.eulerAngles = new Vector3(0, 0, lower_arm_right_angle);
        // The lower arm's centre is the shoulder, plus the full upper arm (2 × 0.1, reaching its
        // far end), plus half of the lower segment along its own angle. With all angles at 0 this
        // gives (0, 0.2 − 0.2 − 0.1) = (0, −0.1).
        lower_arm_right.localPosition = new Vector3(-0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), 0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            2 * new Vector3(0.1f * Mathf.Sin(upper_arm_right_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_arm_right_angle / 180f * Mathf.PI), 0);
        lower_arm_right.localPosition += new Vector3(0.1f * Mathf.Sin(lower_arm_right_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(lower_arm_right_angle / 180f * Mathf.PI), 0);

        upper_arm_left.eulerAngles = new Vector3(0, 0, upper_arm_left_angle);
        upper_arm_left.localPosition = new Vector3(-0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), 0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            new Vector3(0.1f * Mathf.Sin(upper_arm_left_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_arm_left_angle / 180f * Mathf.PI), 0);

        lower_arm_left.eulerAngles = new Vector3(0, 0, lower_arm_left_angle);
        lower_arm_left.localPosition = new Vector3(-0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), 0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            2 * new Vector3(0.1f * Mathf.Sin(upper_arm_left_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_arm_left_angle / 180f * Mathf.PI), 0);
        lower_arm_left.localPosition += new Vector3(0.1f * Mathf.Sin(lower_arm_left_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(lower_arm_left_angle / 180f * Mathf.PI), 0);

        upper_leg_right.eulerAngles = new Vector3(0, 0, upper_leg_right_angle);
        // The hips mirror the shoulders, 0.2 down the body axis, and then the same two-segment
        // chain as the arms follows.
        upper_leg_right.localPosition = new Vector3(0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), -0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            new Vector3(0.1f * Mathf.Sin(upper_leg_right_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_leg_right_angle / 180f * Mathf.PI), 0);

        lower_leg_right.eulerAngles = new Vector3(0, 0, lower_leg_right_angle);
        lower_leg_right.localPosition = new Vector3(0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), -0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            2 * new Vector3(0.1f * Mathf.Sin(upper_leg_right_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_leg_right_angle / 180f * Mathf.PI), 0);
        lower_leg_right.localPosition += new Vector3(0.1f * Mathf.Sin(lower_leg_right_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(lower_leg_right_angle / 180f * Mathf.PI), 0);


        upper_leg_left.eulerAngles = new Vector3(0, 0, upper_leg_left_angle);
        upper_leg_left.localPosition = new Vector3(0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), -0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            new Vector3(0.1f * Mathf.Sin(upper_leg_left_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_leg_left_angle / 180f * Mathf.PI), 0);

        lower_leg_left.eulerAngles = new Vector3(0, 0, lower_leg_left_angle);
        lower_leg_left.localPosition = new Vector3(0.2f * Mathf.Sin(body_angle / 180f * Mathf.PI), -0.2f * Mathf.Cos(body_angle / 180f * Mathf.PI), 0) +
            2 * new Vector3(0.1f * Mathf.Sin(upper_leg_left_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(upper_leg_left_angle / 180f * Mathf.PI), 0);
        lower_leg_left.localPosition += new Vector3(0.1f * Mathf.Sin(lower_leg_left_angle / 180f * Mathf.PI), -0.1f * Mathf.Cos(lower_leg_left_angle / 180f * Mathf.PI), 0);
    }

    /// <summary>
    /// Members are passed to PlayerAnimation as strings via ToString(), so renaming a member
    /// changes the string that is passed.
    /// </summary>
    public enum MotionMode
    {
        Stand = 0,
        Run = 1,
        Fall = 2,
        Rope = 3,
        ZombieRun = 4,
        Kick = 5,
        RopeKick = 6
    }

    public enum CharacterType
    {
        Player,
        Zombie,
        /// <summary>
        /// Animates Run at game speed 7 whether or not the game has started.
        /// </summary>
        PlayerMenu
    }

    public enum MoveDirection
    {
        Right = 0,
        Left = 1
    }
}
