/*
 * Holds one slot of a sprite row: its kind, its spacing rule, and the digit, width and active flag
 * that the row's layout code fills in for each layout.
 */
using UnityEngine;

[System.Serializable]
public class SpriteTableItem : MonoBehaviour {
    
    public enum ItemType {
        Number,
        Comma,
        Icon,
        None
    };
    public ItemType Type = ItemType.Number;
    
    public bool FixedMargin = false;
    public float LeftMargin = 0.0f;
    public float RightMargin = 0.0f;
    
    private bool m_isAnimation = false;
    public bool IsAnimation { get { return m_isAnimation; } }

    private UISprite spriteImage;
    public UISprite SpriteImage { get { return spriteImage; } set { spriteImage = value; } }

    private AutoNguiSpriteAnim spriteAnim;
    public AutoNguiSpriteAnim SpriteAnim { get { return spriteAnim; } set { spriteAnim = value; } }

    private bool m_isActive = false;
    public bool IsActive { get { return m_isActive; } set { m_isActive = value; } }

    private int m_singleDigit = 0;
    public int SingleDigit { get { return m_singleDigit; } set { m_singleDigit = value; } }

    private float m_width = 0.0f;
    public float Width { get { return m_width; } set { m_width = value; } }

    public Transform targetTransform;

    private bool m_isInit = false;

    // Use this for initialization
    public void Init () {
        // Components are looked up only on the first call, from targetTransform or, when none is
        // set, from the item's own transform; IsAnimation is true only if an AutoNguiSpriteAnim is
        // found there.
        if(!m_isInit)
        {
            if(!targetTransform)
            {
                targetTransform = transform;
            }

            spriteImage = targetTransform.GetComponent<UISprite>();
            spriteAnim = targetTransform.GetComponent<AutoNguiSpriteAnim>();

            if(spriteAnim)
            {
                m_isAnimation = true;
            }

            m_isInit = true;
        }

        // Every call, repeats included, resets the slot to inactive and hides its game object.
        m_isActive = false;
        gameObject.SetActive(false);
    }
}
