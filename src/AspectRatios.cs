/*
 * Classifies the current screen's width-to-height ratio as an MPTKAspectRatio value.
 * GetAspectRatio reads the live Screen size and tries three things in turn: a few exact
 * resolutions, then each known ratio within RATIO_TOLERANCE, then FindNearestAspectRatio. That
 * last step picks the closest entry of RATIOS and maps it back to its enum value. Ratios are width
 * over height, so portrait screens give values below 1.
 */
using UnityEngine;

public class AspectRatios : MonoBehaviour {

    /// <summary>
    /// The smallest gap between two ratios in RATIOS is about 0.0135 (9:18.5 against 1:2), which is
    /// wider than two tolerances. So at most one tolerance check in GetAspectRatio can succeed, and
    /// the order of the checks does not change the result.
    /// </summary>
    private const float RATIO_TOLERANCE = 0.0024f;
    private const float ASPECT_1_BY_2_RATIO = 0.5f;
    private const float ASPECT_2_BY_3_RATIO = 2f / 3f;
    private const float ASPECT_3_BY_5_RATIO = 3f / 5f;
    private const float ASPECT_3_BY_4_RATIO = 3f / 4f;
    private const float ASPECT_4_BY_5_RATIO = 4f / 5f;
    private const float ASPECT_9_BY_16_RATIO = 9f / 16f;
    private const float ASPECT_9_BY_18_RATIO = 9f / 18f;
    private const float ASPECT_9_BY_18_5_RATIO = 9f / 18.5f;
    private const float ASPECT_9_BY_19_5_RATIO = 9f / 19.5f;
    private const float ASPECT_10_BY_16_RATIO = 10f / 16f;
    private const float ASPECT_600_BY_1024 = 600f / 1024f;
    /// <summary>
    /// Candidates for the nearest-ratio search. An entry here without a matching branch in
    /// FindNearestAspectRatio would come back as AspectOthers.
    /// </summary>
    private static readonly float[] RATIOS = {
        ASPECT_1_BY_2_RATIO, ASPECT_2_BY_3_RATIO, ASPECT_3_BY_4_RATIO, ASPECT_3_BY_5_RATIO,
        ASPECT_4_BY_5_RATIO, ASPECT_9_BY_16_RATIO, ASPECT_9_BY_18_5_RATIO, ASPECT_9_BY_19_5_RATIO, ASPECT_10_BY_16_RATIO };
	private static float? m_screen_width = null;
	private static float? m_screen_height = null;

	// device physical size:
	//  - mote: 78.7mm x 157.5mm, 2:1
	//  - phone: 60 - 63mm x 114.8 - 127mm, 600:1024
	//  - tablet: 199mm x 149mm, 4:3

	public static float? ScreenWidth {
		// Screen.width is an int, so the float? always holds a value and GetAspectRatio reads
		// .Value without a null check; ScreenHeight works the same way.
		get {return Screen.width;}
	}
	public static float? ScreenHeight {
		get {return Screen.height;}
	}
    /**
    * Calculates the aspect ratio, tries determining specific ratios of the device based on tolerance.
    * E.g for ASPECT_4_BY_5_RATIO = 0.8f, tolerance of 0.0024 is used to create boundary, i.e. 
    * anything between 0.797 - 0.802 is considered as ASPECT_4_BY_5_RATIO
    */
    public static MPTKAspectRatio GetAspectRatio() {
        float l_screen_width = ScreenWidth.Value;
        float l_screen_height = ScreenHeight.Value;

        // A zero height would make the division below infinite or NaN. The 240x320 fallback then
        // matches the exact-size check further down, so this case returns a_240_x_320.
        if (Mathf.Approximately(l_screen_height, 0)) {
            Debug.LogError("current_height is 0.0f :(");
            l_screen_width = 240f;
            l_screen_height = 320f;
        }
        // Screen sizes are whole numbers, so the exact equality tests below compare reliably.
        // Without them, 600x1024 (0.586) and 720x1184 (0.608) would reach the nearest search and
        // come back as a_3_x_5. 240x320 (0.75) would match a_3_x_4, and 800x1232 (0.649) would
        // come back as a_2_x_3.
        float l_calc_aspect_ratio = l_screen_width / l_screen_height;

        // Manually Checking device's standard aspect ratio because division for these aspect ratio
        // are more closer to another ratio
        if (l_screen_width == 600 && l_screen_height == 1024)
        {
            return MPTKAspectRatio.a_600_x_1024;
        }
        else if (l_screen_width == 240 && l_screen_height == 320)
        {
            return MPTKAspectRatio.a_240_x_320;
        }
        else if (l_screen_width == 800 && l_screen_height == 1232)
        {
            return MPTKAspectRatio.a_800_x_1232;
        }
        else if (l_screen_width == 720 && l_screen_height == 1184) {
            // 720x1184 is reported with the same a_600_x_1024 value as 600x1024.
            return MPTKAspectRatio.a_600_x_1024;
        }

        // checking whether calculated_aspect_ratio is 1:2 like; 720x1440,
        if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_1_BY_2_RATIO) < RATIO_TOLERANCE)
        {
            return MPTKAspectRatio.a_1_x_2;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_2_BY_3_RATIO) < RATIO_TOLERANCE)
        {
            return MPTKAspectRatio.a_2_x_3;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_3_BY_4_RATIO) < RATIO_TOLERANCE)
        {
            return MPTKAspectRatio.a_3_x_4;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_3_BY_5_RATIO) < RATIO_TOLERANCE)
        {
            return MPTKAspectRatio.a_3_x_5;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_4_BY_5_RATIO) < RATIO_TOLERANCE)
        {
            return MPTKAspectRatio.a_4_x_5;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_9_BY_16_RATIO) < RATIO_TOLERANCE)
        {
            // For example, 1080x1920 gives 0.5625, exactly 9:16.
            return MPTKAspectRatio.a_9_x_16;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_9_BY_18_5_RATIO) < RATIO_TOLERANCE)
        {
            return MPTKAspectRatio.a_9_x_18_5;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_9_BY_19_5_RATIO) < RATIO_TOLERANCE) {
            return MPTKAspectRatio.a_9_x_19_5;
        }
        else if (Mathf.Abs(l_calc_aspect_ratio - ASPECT_10_BY_16_RATIO) < RATIO_TOLERANCE)
        {
            return MPTKAspectRatio.a_10_x_16;
        }

        // lets try finding ratio near to l_calc_aspect_ratio
        return FindNearestAspectRatio(l_calc_aspect_ratio);
    }

    /// <summary>
    /// Linear scan for the RATIOS entry with the smallest absolute difference; the strict less-than
    /// keeps the earlier entry on a tie. For example, 1080x2400 gives 0.45, which is outside every
    /// band but nearest 9:19.5 (0.4615, difference 0.0115), so a_9_x_19_5 is returned. A landscape
    /// 1920x1080 (1.78) lands on the largest entry, 4:5.
    /// </summary>
    private static MPTKAspectRatio FindNearestAspectRatio(float calculated_aspect_ratio)
    {
        // l_best_ratio keeps float.MinValue only if no difference compares below float.MaxValue,
        // as with a NaN input; that value matches no branch below and yields AspectOthers.
        float l_best_ratio = float.MinValue;
        float l_min_diff_value = float.MaxValue;
        for (int i = 0; i < RATIOS.Length; ++i)
        {
            float l_diff_value = Mathf.Abs(calculated_aspect_ratio - RATIOS[i]);
            if (l_diff_value < l_min_diff_value)
            {
                l_best_ratio = RATIOS[i];
                l_min_diff_value = l_diff_value;
            }
        }

        // Aspect Ratio are are not equal , we will check for perfect one again
        if (Mathf.Approximately(l_best_ratio, ASPECT_1_BY_2_RATIO))
        {
            return MPTKAspectRatio.a_1_x_2;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_2_BY_3_RATIO))
        {
            return MPTKAspectRatio.a_2_x_3;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_3_BY_4_RATIO))
        {
            return MPTKAspectRatio.a_3_x_4;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_3_BY_5_RATIO))
        {
            return MPTKAspectRatio.a_3_x_5;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_4_BY_5_RATIO))
        {
            return MPTKAspectRatio.a_4_x_5;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_9_BY_16_RATIO))
        {
            return MPTKAspectRatio.a_9_x_16;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_9_BY_18_5_RATIO))
        {
            return MPTKAspectRatio.a_9_x_18_5;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_9_BY_19_5_RATIO))
        {
            return MPTKAspectRatio.a_9_x_19_5;
        }
        else if (Mathf.Approximately(l_best_ratio, ASPECT_10_BY_16_RATIO))
        {
            return MPTKAspectRatio.a_10_x_16;
        }

        return MPTKAspectRatio.AspectOthers;
    }
}
