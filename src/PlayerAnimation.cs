/*
 * Stores keyframed joint angles for a fixed set of named poses and returns the interpolated angle
 * of one joint at a given time. Initialize fills parallel static lists once, adding one entry per
 * animation to each. Each public getter passes its joint's table to GetValue, which finds the
 * animation's index by name, wraps the whole part of time into that joint's frame list and lerps
 * toward the next frame. The static move_dir flips the sign of every result when it is Left, and
 * until Initialize has run every lookup misses and the getters return 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAnimation : MonoBehaviour {

    /// <summary>
    /// Parallel tables: index i in every joint list belongs to animation_name[i], so each animation
    /// must add exactly one entry to each list in the same order. Each inner list is a loop of
    /// keyframes, one per whole unit of time.
    /// </summary>
    private static List<string> animation_name = new List<string>();
    private static List<List<float>> body_angle = new List<List<float>>();
    private static List<List<float>> upper_arm_right_angle = new List<List<float>>();
    private static List<List<float>> lower_arm_right_angle = new List<List<float>>();
    private static List<List<float>> upper_arm_left_angle = new List<List<float>>();
    private static List<List<float>> lower_arm_left_angle = new List<List<float>>();
    private static List<List<float>> upper_leg_right_angle = new List<List<float>>();
    private static List<List<float>> lower_leg_right_angle = new List<List<float>>();
    private static List<List<float>> upper_leg_left_angle = new List<List<float>>();
    private static List<List<float>> lower_leg_left_angle = new List<List<float>>();

    /// <summary>
    /// Shared by every caller, so it must be set before reading angles for a character, since Left
    /// negates every returned value.
    /// </summary>
    public static BodyControll.MoveDirection move_dir;

    void Awake() {
        Initialize();
    }

    public static void Initialize() {

        // Returns early once the tables are filled, so repeated Awake calls from several instances
        // don't append duplicate entries.
        if (animation_name.Count > 0) {
            return;
        }

        animation_name.Add("Stand");
        body_angle.Add(new List<float>() { -10 });
        upper_arm_right_angle.Add(new List<float>() { 25 });
        lower_arm_right_angle.Add(new List<float>() { 135 });
        upper_arm_left_angle.Add(new List<float>() { -85 });
        lower_arm_left_angle.Add(new List<float>() { 20 });
        upper_leg_right_angle.Add(new List<float>() { -15 });
        lower_leg_right_angle.Add(new List<float>() { -60 });
        upper_leg_left_angle.Add(new List<float>() { 60 });
        lower_leg_left_angle.Add(new List<float>() { 0 });

        animation_name.Add("Kick");
        body_angle.Add(new List<float>() { -10 });
        upper_arm_right_angle.Add(new List<float>() { 25 });
        lower_arm_right_angle.Add(new List<float>() { 135 });
        upper_arm_left_angle.Add(new List<float>() { -85 });
        lower_arm_left_angle.Add(new List<float>() { 20 });
        upper_leg_right_angle.Add(new List<float>() { 90 });
        lower_leg_right_angle.Add(new List<float>() { 90 });
        upper_leg_left_angle.Add(new List<float>() { 45 });
        lower_leg_left_angle.Add(new List<float>() { -45 });

        // Joints may have different frame counts; here the body loops every 10 units while the
        // limbs loop every 12, so the two cycles drift relative to each other.
        animation_name.Add("Run");
        body_angle.Add(new List<float>() { -7.5f, -6, -4.5f, -3, -1.5f, 0, -1.5f, -3, -4.5f, -6 });
        upper_arm_right_angle.Add(new List<float>() { 25, 0, -15, -25, -65, -80, -80, -70, -50, -10, 10, 15 });
        lower_arm_right_angle.Add(new List<float>() { 135, 105, 60, 10, 5, 0, 0, 5, 45, 80, 105, 135 });
        upper_arm_left_angle.Add(new List<float>() { -80, -70, -50, -10, 10, 15, 25, 0, -15, -25, -65, -80 });
        lower_arm_left_angle.Add(new List<float>() { 0, 5, 45, 80, 105, 135, 135, 105, 60, 10, 5, 0 });
        upper_leg_right_angle.Add(new List<float>() { -10, -5, 10, 20, 50, 50, 45, 35, 25, 10, -15, -20 });
        lower_leg_right_angle.Add(new List<float>() { -65, -90, -105, -95, -80, -10, 5, 15, 0, -5, -10, -45 });
        upper_leg_left_angle.Add(new List<float>() { 45, 35, 25, 10, -15, -20, -10, -5, 10, 20, 50, 50 });
        lower_leg_left_angle.Add(new List<float>() { 5, 15, 0, -5, -10, -45, -65, -90, -105, -95, -80, -10 });

        // Arms cycle over 5 frames while the legs use 12.
        animation_name.Add("ZombieRun");
        body_angle.Add(new List<float>() { -10 });
        upper_arm_right_angle.Add(new List<float>() { 80, 85, 90, 100, 90 });
        lower_arm_right_angle.Add(new List<float>() { 90, 85, 85, 90, 95 });
        upper_arm_left_angle.Add(new List<float>() { 100, 90, 80, 85, 90 });
        lower_arm_left_angle.Add(new List<float>() { 90, 95, 90, 85, 85 });
        upper_leg_right_angle.Add(new List<float>() { -10, -5, 10, 20, 50, 50, 45, 35, 25, 10, -15, -20 });
        lower_leg_right_angle.Add(new List<float>() { -30, -45, -55, -45, -40, -5, 5, 10, 0, -5, -10, -20 });
        upper_leg_left_angle.Add(new List<float>() { 45, 35, 25, 10, -15, -20, -10, -5, 10, 20, 50, 50 });
        lower_leg_left_angle.Add(new List<float>() { 5, 10, 0, -5, -10, -20, -30, -45, -55, -45, -40, -5 });

        // Pose values match Stand.
        animation_name.Add("Fall");
        body_angle.Add(new List<float>() { -10 });
        upper_arm_right_angle.Add(new List<float>() { 25 });
        lower_arm_right_angle.Add(new List<float>() { 135 });
        upper_arm_left_angle.Add(new List<float>() { -85 });
        lower_arm_left_angle.Add(new List<float>() { 20 });
        upper_leg_right_angle.Add(new List<float>() { -15 });
        lower_leg_right_angle.Add(new List<float>() { -60 });
        upper_leg_left_angle.Add(new List<float>() { 60 });
        lower_leg_left_angle.Add(new List<float>() { 0 });

        animation_name.Add("Rope");
        body_angle.Add(new List<float>() { -10 });
        upper_arm_right_angle.Add(new List<float>() { 120 });
        lower_arm_right_angle.Add(new List<float>() { 120 });
        upper_arm_left_angle.Add(new List<float>() { 110 });
        lower_arm_left_angle.Add(new List<float>() { 110 });
        upper_leg_right_angle.Add(new List<float>() { -20 });
        lower_leg_right_angle.Add(new List<float>() { -35 });
        upper_leg_left_angle.Add(new List<float>() { -45 });
        lower_leg_left_angle.Add(new List<float>() { -80 });

        // Arms match Rope and legs match Kick.
        animation_name.Add("RopeKick");
        body_angle.Add(new List<float>() { -10 });
        upper_arm_right_angle.Add(new List<float>() { 120 });
        lower_arm_right_angle.Add(new List<float>() { 120 });
        upper_arm_left_angle.Add(new List<float>() { 110 });
        lower_arm_left_angle.Add(new List<float>() { 110 });
        upper_leg_right_angle.Add(new List<float>() { 90 });
        lower_leg_right_angle.Add(new List<float>() { 90 });
        upper_leg_left_angle.Add(new List<float>() { 45 });
        lower_leg_left_angle.Add(new List<float>() { -45 });
    }

    /// <summary>
    /// Returns 0 for an unknown name or an empty frame list; a list with one frame gives a constant
    /// pose, since both frame indices wrap to 0.
    /// </summary>
    private static float GetValue(string animation_name_, float time_, List<List<float>> tile) {

        int i = animation_name.IndexOf(animation_name_);

        if (i < 0) {
            return 0;
        }
        if (tile[i].Count < 1) {
            return 0;
        }

        // Wraps the whole part of time into the list: with 12 frames and time 25.3, f1 = 25 - ((25
        // - 12) / 12 + 1) * 12 = 1, the same as 25 % 12.
        int f1 = (int)time_;
        if (f1 >= tile[i].Count) {
            f1 -= ((f1 - tile[i].Count) / tile[i].Count + 1) * tile[i].Count;
        }
        // The last frame blends back into frame 0, so each loop joins up without a jump.
        int f2 = f1 + 1;
        if (f2 >= tile[i].Count) {
            f2 = 0;
        }

        // Blends by the fractional part: at time 25.3 it returns frame 1 plus 30% of the way to
        // frame 2.
        float temp = Mathf.Lerp(tile[i][f1], tile[i][f2], time_ - (int)time_);

        // Mirrors the pose for left-facing movement by flipping the sign.
        if (move_dir == BodyControll.MoveDirection.Left) {
            temp = -temp;
        }

        return temp;
    }

    /// <summary>
    /// Each getter reads one joint table through GetValue, so all share the same name lookup,
    /// wrapping and mirroring.
    /// </summary>
    public static float GetBodyAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, body_angle);
    }

    public static float GetUpperArmRightAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, upper_arm_right_angle);
    }

    public static float GetLowerArmRightAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, lower_arm_right_angle);
    }

    public static float GetUpperArmLeftAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, upper_arm_left_angle);
    }

    public static float GetLowerArmLeftAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, lower_arm_left_angle);
    }

    public static float GetUpperLegRightAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, upper_leg_right_angle);
    }

    public static float GetLowerLegRightAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, lower_leg_right_angle);
    }

    public static float GetUpperLegLeftAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, upper_leg_left_angle);
    }

    public static float GetLowerLegLeftAngle(string animation_name_, float time_) {
        return GetValue(animation_name_, time_, lower_leg_left_angle);
    }
}
