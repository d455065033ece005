/// <summary> The screen shapes AspectRatios.GetAspectRatio tells apart. </summary>
public enum MPTKAspectRatio
{
    AspectOthers,
    a_1_x_2,
    a_2_x_3,
    a_3_x_4,
    a_3_x_5,
    a_4_x_5,
    a_9_x_16,
    a_9_x_18_5,
    a_9_x_19_5,
    a_10_x_16,
    a_240_x_320,
    a_600_x_1024,
    a_800_x_1232
}
