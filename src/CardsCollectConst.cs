/*
 * Gives the seven card families fixed RGB colors. Alpha is left at the Color constructor's default
 * of 1. GetColor in the family extensions returns these values.
 */
using UnityEngine;

    public class CardsCollectConst
    {
        public static Color FAMILY_1_COLOR = new Color(0.06666667f, 0.05882353f, 0.0627451f);
        public static Color FAMILY_2_COLOR = new Color(0.7333333f, 0.1176471f, 0.04705882f);
        public static Color FAMILY_3_COLOR = new Color(0.6509434f, 0.6509434f, 0.6509434f);
        public static Color FAMILY_4_COLOR = new Color(0.1960784f, 0.5058824f, 0.2470588f);
        public static Color FAMILY_5_COLOR = new Color(1f, 0.7450981f, 0.2509804f);
        public static Color FAMILY_6_COLOR = new Color(0.1019608f, 0.1019608f, 0.2235294f);
        public static Color FAMILY_7_COLOR = new Color(0.1372549f, 0.2235294f, 0.3843137f);
    }
