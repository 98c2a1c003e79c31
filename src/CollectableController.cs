/*
 * Makes a collectable bob its graphic on a sine wave while its shadow narrows and widens in the
 * opposite direction, and switches it to a collected state when a ball picks it up. StartAnim
 * records the rest pose and enables the per-frame animation that Update drives. Collect stops the
 * animation, hides the graphic and shadow, and enables the collect animator.
 */
using ObvoVan.Gem;
using UnityEngine;

public class CollectableController : MonoBehaviour
{
    private const float M_SPEED = 4f;
    private const float M_MOVE_AMOUNT = 0.1f;
    private const float M_SCALE_AMOUNT = 0.01f;
    private const float M_TWO_PI = Mathf.PI * 2f;
    
    public Transform GraphicsTransform;
    public Transform ShadowTransform;
    
    public Animator CollectAnimation;
    
    private float m_currRads = 0.0f;
    
    private float m_initialPos;
    private float m_initialScale;
    
    private bool m_isAnimating = false;
    
    private bool m_isCollected;

    public void OnDestroy()
    {
        GraphicsTransform = null;
        ShadowTransform = null;
        CollectAnimation = null;
    }

    public void StartAnim()
    {
        // A random starting phase puts each collectable at a different point of its cycle. The
        // base height and shadow width are read here, so the transforms must be in their rest pose
        // when this is called.
        m_currRads = Random.Range(0.0f, M_TWO_PI);
        m_isAnimating = true;
        
        m_initialPos = GraphicsTransform.localPosition.y;
        m_initialScale = ShadowTransform.localScale.x;
        
        // Applies the starting pose at once instead of waiting for the next frame.
        _animate(0);
    }
        
    public void Update()
    {
        if (!m_isAnimating)
        {
            return;
        }
        
        _animate(Time.deltaTime);
    }

    public void Collect(Ball ball)
    {
        // Keeps one pickup from counting twice, including after Hide, which also sets the flag.
        if (m_isCollected)
        {
            return;
        }
        
        ball.CurrNumItemsCollected++;
        
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_COLLECTABLE_PICKUP,0.6f);
        
        m_isCollected = true;
        m_isAnimating = false;
        

        GraphicsTransform.gameObject.SetActive(false);
        ShadowTransform.gameObject.SetActive(false);
        
        CollectAnimation.enabled = true;
    }

    public void Show()
    {
        m_isCollected = false;
        
        gameObject.SetActive(true);
    }
    
    public void Hide()
    {
        m_isCollected = true;
        
        gameObject.SetActive(false);
        CollectAnimation.enabled = false;
    }

    private void _animate(float deltaTime)
    {
        // At 4 rad/s one cycle takes about 1.57 s. Subtracting 2π keeps the angle from growing
        // without bound.
        m_currRads += deltaTime * M_SPEED;
    
        if (m_currRads > M_TWO_PI)
        {
            m_currRads -= M_TWO_PI;
        }
    
        float value = Mathf.Sin(m_currRads);
    
        Vector3 pos = GraphicsTransform.localPosition;
        pos.y = m_initialPos + value * M_MOVE_AMOUNT;
    
        Vector3 scale = ShadowTransform.localScale;
        // At the top of the bob (value 1) the graphic sits 0.1 above its base and the shadow is
        // 0.01 narrower.
        scale.x = m_initialScale + -value * M_SCALE_AMOUNT;
    
        GraphicsTransform.localPosition = pos;
        ShadowTransform.localScale      = scale;
    }
}
