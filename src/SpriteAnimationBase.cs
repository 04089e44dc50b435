/*
 * Subclasses call Init with their renderer, then SpriteUpdate every frame. Every 0.1 seconds it
 * shows the next of the first m_iIndexMax sprites and wraps to the first.
 */
using UnityEngine;

// Frame-by-frame sprite animation on a SpriteRenderer.
public class SpriteAnimationBase : MonoBehaviour
{
    const float INTERVAL = 0.1f; // seconds per frame

    [SerializeField]
    protected Sprite[] m_SpriteArr;
    [SerializeField]
    protected int m_iIndexMax;

    protected SpriteRenderer m_SpriteRenderer;
    int m_iIndex;
    float m_fTime;

    protected void Init(SpriteRenderer renderer)
    {
        m_SpriteRenderer = renderer;
        m_iIndex = 0;
        m_fTime = 0;
    }

    protected void SpriteUpdate()
    {
        m_fTime += Time.deltaTime;
        if (m_fTime < INTERVAL)
        {
            return;
        }
        // Reset to zero, not reduced by the interval, so leftover time is dropped on slow frames.
        m_fTime = 0;
        // The wrap runs before indexing, so a m_iIndexMax above the array length throws.
        if (m_iIndex >= m_iIndexMax)
        {
            m_iIndex = 0;
        }
        m_SpriteRenderer.sprite = m_SpriteArr[m_iIndex++];
    }
}
