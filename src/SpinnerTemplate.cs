/*
 * Holds one themed spinner's art and colours, set in the inspector. There is one set for the
 * premium spin and one for the free spin. Each getter takes an isFree flag and returns the free
 * field when it is true, otherwise the premium one. Callers can therefore skin both spinner modes
 * from one template by passing the mode. OnDestroy drops the sprite references when the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerTemplate : MonoBehaviour
{
    /// <summary>
    /// SpinTag and the button sprites are shared by both modes and have no free/premium pair.
    /// </summary>
    [Header("Default Params")]
    public SpinTags SpinTag;
    public Sprite SpriteButton;
    public Sprite SpriteButtonEffect;

    /// <summary>
    /// Each premium field below has a matching free field, read through the same getter.
    /// </summary>
    [Header("Premium Params")]
    public Sprite SpriteSpinPremium;
    public Sprite SpriteHeaderPremium;
    public Sprite SpriteHeaderLogoPremium;
    public Sprite SpriteHeaderLogoEffect1Premium;
    public Sprite SpriteHeaderLogoEffect2Premium;
    public Sprite SpriteHeaderLogoEffect3Premium;
    public Sprite SpriteHeaderLogoEffect4Premium;
    public Sprite SpriteHeaderLogoEffect5Premium;
    public Sprite SpriteHeaderTargetPremium;

    [Header("Free Params")]
    public Sprite SpriteSpinFree;
    public Sprite SpriteHeaderFree;
    public Sprite SpriteHeaderLogoFree;
    public Sprite SpriteHeaderLogoEffect1Free;
    public Sprite SpriteHeaderLogoEffect2Free;
    public Sprite SpriteHeaderLogoEffect3Free;
    public Sprite SpriteHeaderLogoEffect4Free;
    public Sprite SpriteHeaderLogoEffect5Free;
    public Sprite SpriteHeaderTargetFree;

    /// <summary>
    /// This single colour is shared by both modes. No isFree getter exists for it, so it is read
    /// directly.
    /// </summary>
    public Color ColorTxtButtonPrice = Color.white;
    
    /// <summary>
    /// Colours default to white, which as a Unity UI tint leaves a sprite's own colours unchanged
    /// when none is set.
    /// </summary>
    public Color ColorRubanPremium = Color.white;
    public Color ColorTextLogoPremium = Color.white;
    public Color ColorElement1Premium = Color.white;
    public Color ColorElement2Premium = Color.white;
    
    public Color ColorRubanFree = Color.white;
    public Color ColorTextLogoFree = Color.white;
    public Color ColorElement1Free = Color.white;
    public Color ColorElement2Free = Color.white;
    
    /// <summary>
    /// Only sprite references are cleared. SpinTag is an enum and the colours are Color structs, so
    /// they hold no object references.
    /// </summary>
    public void OnDestroy()
    {
        SpriteButton = null;
        SpriteButtonEffect = null;
        SpriteSpinPremium = null;
        SpriteHeaderPremium = null;
        SpriteHeaderLogoPremium = null;
        SpriteHeaderLogoEffect1Premium = null;
        SpriteHeaderLogoEffect2Premium = null;
        SpriteHeaderLogoEffect3Premium = null;
        SpriteHeaderLogoEffect4Premium = null;
        SpriteHeaderLogoEffect5Premium = null;
        SpriteHeaderTargetPremium = null;
        SpriteSpinFree = null;
        SpriteHeaderFree = null;
        SpriteHeaderLogoFree = null;
        SpriteHeaderLogoEffect1Free = null;
        SpriteHeaderLogoEffect2Free = null;
        SpriteHeaderLogoEffect3Free = null;
        SpriteHeaderLogoEffect4Free = null;
        SpriteHeaderLogoEffect5Free = null;
        SpriteHeaderTargetFree = null;
    }

    /// <summary>
    /// true picks SpriteSpinFree, and false picks SpriteSpinPremium. A null is returned if that
    /// field was left empty in the inspector.
    /// </summary>
    public Sprite GetSpin(bool isFree)
    {
        if(isFree)
        {
            return SpriteSpinFree;
        }

        return SpriteSpinPremium;
    }
    public Sprite GetHeader(bool isFree)
    {
        if(isFree)
        {
            return SpriteHeaderFree;
        }

        return SpriteHeaderPremium;
    }
    public Sprite GetHeaderLogo(bool isFree)
    {
        if (isFree)
        {
            return SpriteHeaderLogoFree;
        }

        return SpriteHeaderLogoPremium;
    }
    /// <summary>
    /// The five effect getters follow the same rule, each reading its own numbered free or premium
    /// sprite.
    /// </summary>
    public Sprite GetHeaderEffect1(bool isFree)
    {
        if (isFree)
        {
            return SpriteHeaderLogoEffect1Free;
        }

        return SpriteHeaderLogoEffect1Premium;
    }
    public Sprite GetHeaderEffect2(bool isFree)
    {
        if (isFree)
        {
            return SpriteHeaderLogoEffect2Free;
        }

        return SpriteHeaderLogoEffect2Premium;
    }
    public Sprite GetHeaderEffect3(bool isFree)
    {
        if (isFree)
        {
            return SpriteHeaderLogoEffect3Free;
        }

        return SpriteHeaderLogoEffect3Premium;
    }
    public Sprite GetHeaderEffect4(bool isFree)
    {
        if (isFree)
        {
            return SpriteHeaderLogoEffect4Free;
        }

        return SpriteHeaderLogoEffect4Premium;
    }
    public Sprite GetHeaderEffect5(bool isFree)
    {
        if (isFree)
        {
            return SpriteHeaderLogoEffect5Free;
        }

        return SpriteHeaderLogoEffect5Premium;
    }
    public Sprite GetTarget(bool isFree)
    {
        if(isFree)
        {
            return SpriteHeaderTargetFree;
        }

        return SpriteHeaderTargetPremium;
    }

    /// <summary>
    /// The colour getters use the same free/premium choice over the Color fields above.
    /// </summary>
    public Color GetColorRuban(bool isFree)
    {
        if(isFree)
        {
            return ColorRubanFree;
        }

        return ColorRubanPremium;
    }
    public Color GetColorTxtLogo(bool isFree)
    {
        if(isFree)
        {
            return ColorTextLogoFree;
        }

        return ColorTextLogoPremium;
    }
    public Color GetColorElement1(bool isFree)
    {
        if(isFree)
        {
            return ColorElement1Free;
        }

        return ColorElement1Premium;
    }
    public Color GetColorElement2(bool isFree)
    {
        if(isFree)
        {
            return ColorElement2Free;
        }

        return ColorElement2Premium;
    }

}
