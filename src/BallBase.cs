/*
 * A ball in UI space with a level m_Value, shown as 2 to the power m_Value+1, and an owner
 * m_PlayerIndex, where -1 means no owner. m_Time acts as a shot timestamp. Init caches components
 * once, and InitBall places an unowned ball. Unity's trigger and collision callbacks filter the
 * contact, then hand it to the virtual Trigger and Collision hooks that mode subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BallBase : MonoBehaviour
{
    #region Property

    public RectTransform m_Trans
    {
        get;
        protected set;
    }

    public int m_Value
    {
        get;
        protected set;
    }
    public Image m_BallColor;

    public Image m_Face;

    public Text m_Text;

    public TrailRenderer m_Trail
    {
        get;
        protected set;
    }

    public GameObject m_TrailPrefab;

    public Rigidbody2D m_RigiBody
    {
        get;
        protected set;
    }

    public CircleCollider2D[] m_Colliders
    {
        get;
        protected set;
    }

    internal int m_PlayerIndex;

    internal float m_Time;

    internal bool m_Triggerable;

    #endregion

    #region Method

    public void Init()
    {
        m_Trans = GetComponent<RectTransform>();
        m_Colliders = GetComponents<CircleCollider2D>();
        m_RigiBody = GetComponent<Rigidbody2D>();
    }

    public void InitBall(int value, Color defaultColor)
    {
        // An unowned ball. OnTriggerEnter2D and OnCollisionEnter2D ignore contacts between two
        // such balls.
        m_PlayerIndex = -1;
        m_Value = value;
        m_Triggerable = true;
        
        gameObject.SetActive(true);
        // Integer Random.Range excludes the max, so x falls in -250..249 and y in -450..449.
        m_Trans.anchoredPosition = new Vector2(Random.Range(-250, 250), Random.Range(-450, 450));

        // Each call creates a fresh trail under the ball. m_Trail must be set before RefreshColor
        // uses it.
        RectTransform trail = Instantiate(m_TrailPrefab, m_Trans.position, Quaternion.identity).GetComponent<RectTransform>();
        trail.SetParent(m_Trans);
        m_Trail = trail.GetComponent<TrailRenderer>();

        m_Face.enabled = false;
        RefreshText();
        RefreshColor(defaultColor);
    }

    public void RefreshFace(int faceIndex)
    {
        // Zero or negative means no face. Otherwise the sprite "Face"+index comes from the
        // textures bundle, which must already be loaded.
        if (faceIndex <= 0)
        {
            m_Face.enabled = false;
        }
        else
        {
            m_Face.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Face" + faceIndex);
            m_Face.enabled = true;
        }
    }

    public void RefreshText()
    {
        // Value 0 shows "2" and value 3 shows "16".
        m_Text.text = Mathf.Pow(2, m_Value + 1).ToString();
    }
    public void RefreshColor(Color color)
    {
        m_Trail.startColor = m_BallColor.color = color;
        // The trail fades from the ball color to the same color at zero alpha.
        m_Trail.endColor = new Color(color.r, color.g, color.b, 0);
    }
    public virtual void Trigger(BallBase ball)
    {
        
    }
    public virtual void Collision(BallBase ball)
    {

    }
    #endregion
    
    #region Unity Method

    /// <summary>
    /// 触发
    /// </summary>
    /// <param name="collider"></param>
    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag.Equals(AppConst.TagEdge) || !m_Triggerable) return;
        BallBase ball = collider.GetComponent<BallBase>();
        // Balls merge only if both are triggerable and hold equal values. Only the ball whose
        // m_Time is not earlier than the other's goes on, which makes the later-shot ball handle
        // the merge.
        if (!ball.m_Triggerable || m_Time < ball.m_Time || ball.m_Value != m_Value) return;
        if (m_PlayerIndex == -1 && ball.m_PlayerIndex == -1) return;
        Trigger(ball);
    }

    /// <summary>
    /// 碰撞
    /// </summary>
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals(AppConst.TagEdge)) return;

        BallBase ball = collision.gameObject.GetComponent<BallBase>();
        // The ball with the newer timestamp passes its owner and timestamp to the ball it hits.
        // Ownership therefore spreads from the shot ball.
        if (m_Time < ball.m_Time) return;
        if (m_PlayerIndex == -1 && ball.m_PlayerIndex == -1) return;
        ball.m_PlayerIndex = m_PlayerIndex;
        ball.m_Time = m_Time;

        float speed = m_RigiBody.velocity.sqrMagnitude;
        if (speed >= 1)
        {
            // The volume argument is squared speed over 5. A velocity of (3,4) gives 25/5 = 5.
            // Squared speeds below 1 play no sound.
            SoundManager.Instance.PlayEffect(SoundName.effect_hit, m_RigiBody.velocity.sqrMagnitude / 5);
        }
        Collision(ball);
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        // This ball's squared speed becomes the new spin for both balls, replacing their previous
        // angular velocity.
        m_RigiBody.angularVelocity = 0;
        float speed = m_RigiBody.velocity.sqrMagnitude;
        m_RigiBody.AddTorque(speed);

        if (collision.gameObject.tag.Equals(AppConst.TagEdge)) return;

        BallBase ball = collision.gameObject.GetComponent<BallBase>();
        ball.m_RigiBody.angularVelocity = 0;
        ball.m_RigiBody.AddTorque(speed);
    }
    #endregion
}
