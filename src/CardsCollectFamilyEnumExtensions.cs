/*
 * Adds extension methods that turn a CardsCollectFamilyEnum value into the matching game family
 * type and into its display color. Both methods use the same chain of seven checks.
 */
using UnityEngine;

    public static class CardsCollectFamilyEnumExtensions
    {
        /// <summary>
        /// Maps FAMILY_1 through FAMILY_7 one to one onto GOCFamilyType values. Any other value
        /// returns GOCFamilyType.NONE.
        /// </summary>
        public static GOCFamilyType GetCorrespondantType(this CardsCollectFamilyEnum type)
        {
            if(type == CardsCollectFamilyEnum.FAMILY_1)
            {
                return GOCFamilyType.TARGARYEN;
            }
            else if(type == CardsCollectFamilyEnum.FAMILY_2)
            {
                return GOCFamilyType.LANNISTER;
            }
            else if(type == CardsCollectFamilyEnum.FAMILY_3)
            {
                return GOCFamilyType.STARK;
            }
            else if(type == CardsCollectFamilyEnum.FAMILY_4)
            {
                return GOCFamilyType.TYRELL;
            }
            else if(type == CardsCollectFamilyEnum.FAMILY_5)
            {
                return GOCFamilyType.BARATHEON;
            }
            else if(type == CardsCollectFamilyEnum.FAMILY_6)
            {
                return GOCFamilyType.GREYJOY;
            }
            else if(type == CardsCollectFamilyEnum.FAMILY_7)
            {
                return GOCFamilyType.ARRYN;
            }
            return GOCFamilyType.NONE;
        }

        /// <summary>
        /// Returns the constant for the matching family. Unlike GetCorrespondantType, any other
        /// value falls back to FAMILY_1_COLOR instead of a neutral value.
        /// </summary>
        public static Color GetColor(this CardsCollectFamilyEnum type)
        {
            if (type == CardsCollectFamilyEnum.FAMILY_1)
            {
                return CardsCollectConst.FAMILY_1_COLOR;
            }
            else if (type == CardsCollectFamilyEnum.FAMILY_2)
            {
                return CardsCollectConst.FAMILY_2_COLOR;
            }
            else if (type == CardsCollectFamilyEnum.FAMILY_3)
            {
                return CardsCollectConst.FAMILY_3_COLOR;
            }
            else if (type == CardsCollectFamilyEnum.FAMILY_4)
            {
                return CardsCollectConst.FAMILY_4_COLOR;
            }
            else if (type == CardsCollectFamilyEnum.FAMILY_5)
            {
                return CardsCollectConst.FAMILY_5_COLOR;
            }
            else if (type == CardsCollectFamilyEnum.FAMILY_6)
            {
                return CardsCollectConst.FAMILY_6_COLOR;
            }
            else if (type == CardsCollectFamilyEnum.FAMILY_7)
            {
                return CardsCollectConst.FAMILY_7_COLOR;
            }
            return CardsCollectConst.FAMILY_1_COLOR;
        }
    }
