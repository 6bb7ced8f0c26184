/*
 * Moves the camera every LateUpdate so its local X/Y eases toward a main target (plus
 * m_targetOffset), or toward m_eventCenter when there is no main target, then clamps it to the
 * limit box, adds a random shake offset and recomputes the view-projection matrix. startup caches
 * the transform and Camera once and sets the starting position; setup also installs the target and
 * limits. fix, fixV2 and fixKeep switch between a fixed event center and following
 * GameSceneManager.m_player. eventArea boxes the followed target around the current event center,
 * so it should be called after the center is set.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 m_position = Vector3.zero;
    private Vector3 m_shake = Vector3.zero;
    private Vector3 m_defaultPosition = Vector3.zero;
    public Vector3 m_targetOffset = Vector3.zero;
    public Rect m_freeSize = new Rect();
    public float m_traceSpeed = 0.1f;
    public float m_limitLeft = -100;
    public float m_limitRight = 100;
    public float m_limitTop = 100;
    public float m_limitBottom = -100;
    /// <summary>
    /// Shake amplitude in hundredths of a unit: size 5 yields offsets from -0.05 to +0.05 per axis.
    /// </summary>
    protected int m_shakeSize = 5;
    public float m_commonPosZ;
    public Transform m_mainTarget = null;
    public Transform m_subTarget = null;
    /// <summary>
    /// When true, the main target's position is clamped to the event-area box before the offset is
    /// added, so the camera stops following at the box edge.
    /// </summary>
    protected bool m_eventAreaFlag = false;
    protected float m_eventAreaL;
    protected float m_eventAreaR;
    protected float m_eventAreaT;
    protected float m_eventAreaB;
    protected Vector3 m_eventCenter = Vector3.zero;
    private float m_shakeTime = 0;
    private Transform m_transformCache = null;
    private Camera m_camera = null;
    /// <summary>
    /// View-projection matrix, refreshed in startup and at the end of every LateUpdate.
    /// </summary>
    public Matrix4x4 MATRIX_VP;

    // Use this for initialization
    void Start()
    {
        // startup is guarded by m_transformCache, so later calls (for example from setup) do
        // nothing.
        startup();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 c = m_eventCenter;
        Vector3 target = new Vector3(c.x, c.y, 0);
        // Each frame moves diff * DELTA_TIME * speed of the remaining gap; with DELTA_TIME 0.016
        // and speedX 8, about 13% of the X gap is closed per frame.
        float speedX = 8;
        float speedY = 14;

        if (m_mainTarget != null)
        {
            Vector3 pos = m_mainTarget.position;
            if(m_eventAreaFlag)
            {
                if (pos.x < m_eventAreaL)
                {
                    pos.x = m_eventAreaL;
                }
                else if (pos.x > m_eventAreaR)
                {
                    pos.x = m_eventAreaR;
                }
                if (pos.y < m_eventAreaB)
                {
                    pos.y = m_eventAreaB;
                }
                else if (pos.y > m_eventAreaT)
                {
                    pos.y = m_eventAreaT;
                }
            }
            target.Set(pos.x + m_targetOffset.x, pos.y + m_targetOffset.y, 0);
        }
        else
        {
            // Slower easing when drifting toward the event center instead of a target.
            speedX = 2;
            speedY = 4;
        }


        // Target Z is ignored; m_position.z stays at the default local Z taken in startup.
        Vector3 diff = new Vector3(target.x - m_position.x, target.y - m_position.y, 0);
        m_position.x = m_position.x + diff.x * StTime.DELTA_TIME * speedX;
        m_position.y = m_position.y + diff.y * StTime.DELTA_TIME * speedY;

        //移動制限
        if (m_position.x < m_limitLeft)
        {
            m_position.x = m_limitLeft;
        }
        else if (m_position.x > m_limitRight)
        {
            m_position.x = m_limitRight;
        }
        if (m_position.y < m_limitBottom)
        {
            m_position.y = m_limitBottom;
        }
        else if (m_position.y > m_limitTop)
        {
            m_position.y = m_limitTop;
        }


        //シェイク
        if (m_shakeTime > 0 && GameSceneManager.checkPause() == false)
        {
            // While paused the countdown stops and the last shake offset stays applied, since
            // m_shake is still added below.
            m_shakeTime -= StTime.DELTA_TIME;

            // Random.Range with ints excludes the upper bound, so the +1 makes the range symmetric
            // and inclusive.
            m_shake.x = Random.Range(-m_shakeSize, +m_shakeSize + 1) / 100.0f;
            m_shake.y = Random.Range(-m_shakeSize, +m_shakeSize + 1) / 100.0f;

            if (m_shakeTime <= 0.0f)
            {
                // Zeroing on the frame the timer runs out lets the camera settle exactly on
                // m_position.
                m_shake.Set(0.0f, 0.0f, 0.0f);
            }
        }


        // Writes the local position every frame, overriding any other change made to it earlier in
        // the frame.
        m_transformCache.localPosition = m_position + m_shake;
        MATRIX_VP = m_camera.projectionMatrix * m_camera.worldToCameraMatrix;
    }

    /// <summary>
    /// Needs a Camera on the same GameObject. On first call it snaps m_position to the target plus
    /// offset (if a target is set), so the camera does not ease in from its default position.
    /// </summary>
    public void startup()
    {
        if (m_transformCache == null)
        {
            m_transformCache = transform;
            m_camera = GetComponent<Camera>();
            MATRIX_VP = m_camera.projectionMatrix * m_camera.worldToCameraMatrix;
            m_defaultPosition = m_transformCache.localPosition;
            m_position = m_defaultPosition;
            if (m_mainTarget != null)
            {
                Vector3 pos = m_mainTarget.position;
                m_position.x = pos.x + m_targetOffset.x;
                m_position.y = pos.y + m_targetOffset.y;
            }
        }
    }

    /// <summary>
    /// Calls startup first so its one-time initialization cannot later overwrite the snap to the
    /// new target done here. Limits arrive as left, right, top, bottom.
    /// </summary>
    public void setup(Transform main, float l, float r, float t, float b)
    {
        startup();
        m_mainTarget = main;
        if (m_mainTarget != null)
        {
            Vector3 pos = m_mainTarget.position;
            m_position.x = pos.x + m_targetOffset.x;
            m_position.y = pos.y + m_targetOffset.y;
        }
        m_limitLeft = l;
        m_limitRight = r;
        m_limitTop = t;
        m_limitBottom = b;
    }
    /// <summary>
    /// Snaps to the event center at once instead of easing there.
    /// </summary>
    public void setupStartEvent()
    {
        m_position.x = m_eventCenter.x;
        m_position.y = m_eventCenter.y;
    }
    /// <summary>
    /// t is in seconds; size is in hundredths of a unit.
    /// </summary>
    public void shake(float t, int size = 5)
    {
        m_shakeTime = t;
        m_shakeSize = size;
    }

    /// <summary>
    /// true locks onto pos and stops following; false follows the player again but still stores pos
    /// (zero by default) as the event center.
    /// </summary>
    public void fix(bool flag, Vector3 pos = default(Vector3))
    {
        if (flag)
        {
            m_eventCenter = pos;
            m_mainTarget = null;
        }
        else
        {
            m_eventCenter = pos;
            m_mainTarget = GameSceneManager.m_player.transform;
        }
    }

    /// <summary>
    /// Unlike fix, pos is added to the existing center, so repeated calls accumulate; false resumes
    /// following without touching the center.
    /// </summary>
    public void fixV2(bool flag, Vector2 pos = default(Vector2))
    {
        if (flag)
        {
            m_eventCenter.x += pos.x;
            m_eventCenter.y += pos.y;
            m_eventCenter.z = m_commonPosZ;

            m_mainTarget = null;
        }
        else
        {
            m_mainTarget = GameSceneManager.m_player.transform;
        }
    }
    /// <summary>
    /// Toggles following while leaving the event center unchanged.
    /// </summary>
    public void fixKeep(bool flag)
    {
        if (flag)
        {
            m_mainTarget = null;
        }
        else
        {
            m_mainTarget = GameSceneManager.m_player.transform;
        }
    }
    /// <summary>
    /// Bounds are computed from the center at call time, so moving the center later does not move
    /// the area. Defaults of 0 collapse the box to the center point itself.
    /// </summary>
    public void eventArea (bool flag, float l= 0, float t = 0, float r = 0, float b = 0)
    {
        m_eventAreaFlag = flag;
        m_eventAreaL = m_eventCenter.x + l;
        m_eventAreaT = m_eventCenter.y + t;
        m_eventAreaR = m_eventCenter.x + r;
        m_eventAreaB = m_eventCenter.y + b;
    }
    public Vector3 getEventCenter()
    {
        return m_eventCenter;
    }
}
