/*
 * Runs a turn-based ball-shooting match in a Unity UI window. It seats one to six players from a
 * fixed ring of eight seat slots, spawns ten types of numbered balls, and takes turns between the
 * local player and computer players. Update acts as the turn loop: it waits until every busy ball
 * has nearly stopped and a short timer has run out. Then it either shows the aim arrow for the
 * local player, whose shot comes from Btn_Shot, or builds a DOTween sequence that swings the arrow
 * and fires a ball for a computer player. m_GameFinish also works as a lock that pauses Update
 * while a turn is being aimed or after the match ends, and balls and pop-up effects are pooled in
 * stacks for reuse.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Window_MatchMode : WindowBase
{
    public Image m_EyeCloseImage;
    public Image m_ArrowImage;
    public PlayerMatchMode[] m_Players;
    public GameObject m_BallPrefab;
    public GameObject m_CollisionPrefab;
    public GameObject m_ScorePreafab;
    public RectTransform m_BallParent;
    public RectTransform m_CollisionParent;
    public RectTransform m_ScoreParent;
    public RectTransform m_ArrowTrans { get; private set; }
    public RectTransform m_ShotTrans;
    /// <summary>
    /// Busy balls grouped by type; Init creates keys 0 to 9, matching the ten ball types that
    /// InitGame spawns and GetDirection scans.
    /// </summary>
    public Dictionary<int, List<BallMatchMode>> m_TypeBusyBalls { get; private set; }
    public List<BallMatchMode> m_BusyBalls { get; private set; }
    /// <summary>
    /// Pool of recycled balls; GetBall pops from here before instantiating a new one.
    /// </summary>
    public Stack<BallMatchMode> m_RestBalls { get; private set; }
    public Stack<FlowEffect> m_CollisionEffectStacks { get; private set; }
    public Stack<FlowEffect> m_TextEffectStacks { get; private set; }
    /// <summary>
    /// Seats taking part in the current match, in turn order; entry 0 is always m_Players[0], the
    /// local player.
    /// </summary>
    public PlayerMatchMode[] m_NowPlayers { get; private set; }
    /// <summary>
    /// Seconds left before the next turn may start; Update counts it down every frame, even while
    /// balls are still moving.
    /// </summary>
    private float m_WaitTime;
    public Color[] m_BallColors { get; private set; }
    private bool m_Invisible;
    public Vector2[] m_ShotStartPos { get; private set; }
    /// <summary>
    /// Set both when the match ends and while a turn is being aimed, so Update skips its turn
    /// logic; cleared again once a shot is fired.
    /// </summary>
    public bool m_GameFinish { get; private set; }
    /// <summary>
    /// Index into m_NowPlayers of whose turn it is; 0 means the local player shoots through
    /// Btn_Shot.
    /// </summary>
    public int m_PlayTurnIndex { get; private set; }
    internal BallMatchMode m_PlayerSelectBall;
    /// <summary>
    /// Scale tween for the shot button; auto-kill is off so it can be played forward to show the
    /// button and backward to hide it, turn after turn.
    /// </summary>
    private Tweener m_ShotTweener;

    public override void Init(WindowName windowName)
    {
        base.Init(windowName);
        m_BusyBalls = new List<BallMatchMode>();
        m_RestBalls = new Stack<BallMatchMode>();
        m_CollisionEffectStacks = new Stack<FlowEffect>();
        m_TextEffectStacks = new Stack<FlowEffect>();
        m_TypeBusyBalls = new Dictionary<int, List<BallMatchMode>>();
        // Creates one busy list per ball type 0 to 9, so later code can index the dictionary
        // without checking for a missing key.
        for (int i = 0; i < 10; i++)
        {
            m_TypeBusyBalls[i] = new List<BallMatchMode>();
        }
        m_ArrowTrans = m_ArrowImage.rectTransform;
        m_ShotStartPos = new Vector2[m_Players.Length];
        for (int i = 1; i < 4; i++)
        {
            // Reads start positions from seats 1 to 3 and 5 onward here; seat 0 gets a fixed
            // position below and seat 4 is set on its own, so every slot of the array is filled.
            m_ShotStartPos[i] = m_Players[i].GetComponent<RectTransform>().anchoredPosition;
        }
        for (int i = 5; i < m_Players.Length; i++)
        {
            m_ShotStartPos[i] = m_Players[i].GetComponent<RectTransform>().anchoredPosition;
        }
        m_ShotStartPos[0] = new Vector2(0, -490);
        m_ShotStartPos[4] = m_Players[4].GetComponent<RectTransform>().anchoredPosition;
        m_ShotTweener = m_ShotTrans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).SetAutoKill(false).Pause();
        // The saved visibility setting is a "True"/"False" string and defaults to visible.
        // Changing the prefab's text as well means balls created later start in the same state.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyMatchTextVisible, true.ToString()).ToBool())
        {
            m_Invisible = false;
            m_EyeCloseImage.color = Color.clear;
            m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = true;
        }
        else
        {
            m_Invisible = true;
            m_EyeCloseImage.color = Color.white;
            m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = false;
        }
    }

    public void InitGame(int playerCount, string[] playerNames, Color[] playerColors, Color[] ballColors)
    {
        // Only the per-type lists are cleared here; emptying m_BusyBalls is left to ClearAll.
        for (int i = 0; i < 10; i++)
        {
            m_TypeBusyBalls[i].Clear();
        }
        m_BallColors = ballColors;
        m_NowPlayers = new PlayerMatchMode[playerCount];
        for (int i = 0; i < m_Players.Length; i++)
        {
            m_Players[i].gameObject.SetActive(true);
        }
        // Seat layouts on the eight-seat ring: 1 player uses seat 0, 2 players use opposite seats
        // 0 and 4, 4 players use every other seat, and any other count takes the six-seat layout
        // that skips seats 2 and 6.
        if (playerCount == 1)
        {
            m_NowPlayers[0] = m_Players[0];
            for (int i = 1; i < m_Players.Length; i++)
            {
                m_Players[i].gameObject.SetActive(false);
            }
        }
        else if (playerCount == 2)
        {
            m_NowPlayers[0] = m_Players[0];
            m_NowPlayers[1] = m_Players[4];
            for (int i = 1; i < 4; i++)
            {
                m_Players[i].gameObject.SetActive(false);
            }
            for (int i = 5; i < m_Players.Length; i++)
            {
                m_Players[i].gameObject.SetActive(false);
            }
        }
        else if (playerCount == 4)
        {
            m_NowPlayers[0] = m_Players[0];
            m_NowPlayers[1] = m_Players[2];
            m_NowPlayers[2] = m_Players[4];
            m_NowPlayers[3] = m_Players[6];
            m_Players[1].gameObject.SetActive(false);
            m_Players[3].gameObject.SetActive(false);
            m_Players[5].gameObject.SetActive(false);
            m_Players[7].gameObject.SetActive(false);
        }
        else
        {
            m_NowPlayers[0] = m_Players[0];
            m_NowPlayers[1] = m_Players[1];
            m_NowPlayers[2] = m_Players[3];
            m_NowPlayers[3] = m_Players[4];
            m_NowPlayers[4] = m_Players[5];
            m_NowPlayers[5] = m_Players[7];
            m_Players[2].gameObject.SetActive(false);
            m_Players[6].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_NowPlayers.Length; i++)
        {
            m_NowPlayers[i].Init(playerNames[i], playerColors[i], 0, Random.Range(0, AppConst.FaceCount), this);
        }

        // The local player's face comes from saved data and replaces the random face given in the
        // loop above.
        m_NowPlayers[0].m_PlayerFaceIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerFaceIndex, string.Empty).ToInt();

        // Picks a random starting player. Only the local player's turn needs the arrow and shot
        // button shown straight away; computer turns start from Update.
        m_PlayTurnIndex = Random.Range(0, m_NowPlayers.Length);
        if (m_PlayTurnIndex == 0)
        {
            m_ArrowImage.color = m_NowPlayers[0].m_PlayerColor;
            m_ShotTweener.PlayForward();
        }
        // Type 0 gets one ball here and another in the loop, so the table starts with eleven
        // balls: two of type 0 and one of each other type.
        var ball = GetBall();
        ball.InitBall(0, m_BallColors[0]);
        m_TypeBusyBalls[0].Add(ball);
        for (int i = 0; i < 10; i++)
        {
            ball = GetBall();
            ball.InitBall(i, m_BallColors[i]);
            m_TypeBusyBalls[i].Add(ball);
        }
        // Gives a one-second pause before the first turn is handled.
        m_WaitTime = 1;
        m_GameFinish = false;
    }

    public void MatchFinish()
    {
        m_GameFinish = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_whistle);
        // The result window opens two seconds after the whistle, and m_GameFinish keeps Update
        // idle until then.
        CoroutineManager.Instance.DelayTime(2, () =>
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result);
        });
    }

    public bool BallStop()
    {
        for (int i = 0; i < m_BusyBalls.Count; i++)
        {
            // A squared speed above 0.01 means a speed above 0.1, so the table counts as settled
            // only when every busy ball is below that.
            if (m_BusyBalls[i].m_RigiBody.velocity.sqrMagnitude > 0.01f)
            {
                return false;
            }
        }
        return true;
    }

    void Update()
    {
        if (m_GameFinish)
        {
            return;
        }

        m_WaitTime -= Time.deltaTime;
        if (!BallStop())
        {
            return;
        }
        if (m_WaitTime > 0)
        {
            return;
        }

        // Locks Update so this turn is set up only once while the arrow animation runs or the
        // local player aims.
        m_GameFinish = true;
        if (m_PlayTurnIndex==0)
        {
            m_ArrowImage.color = m_NowPlayers[0].m_PlayerColor;
            m_ShotTweener.PlayForward();
            SoundManager.Instance.PlayEffect(SoundName.effect_click);
            return;
        }
        var seq = DOTween.Sequence();
        // transX is the ball the computer will shoot; when a pair is found, direction points from
        // it toward a same-type ball.
        var direction = GetDirection(out var transX, out var transY, out var find);
        m_ArrowImage.color = m_NowPlayers[m_PlayTurnIndex].m_PlayerColor;
        m_ArrowTrans.sizeDelta = new Vector2(350, 50);
        m_ArrowTrans.rotation = Quaternion.identity;
        if (transX != null)
        {
            //story:玩家有胜算的那个球的位置，炫耀式移动
            m_ArrowTrans.anchoredPosition = transX.anchoredPosition;
            // Each extra random spin of the arrow is added with a one-in-three chance, so there
            // are zero spins two thirds of the time.
            while (Random.Range(0, 3) == 0)
            {
                seq.AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_change);
                }).Append(m_ArrowTrans.DORotate(new Vector3(0, 0, Random.Range(0, 360)), Random.Range(0.25f, 0.5f))).AppendInterval(Random.Range(0, 0.5f));
            }
            seq.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_change);
            }).Append(m_ArrowTrans.DORotate(new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI), Random.Range(0.25f, 0.5f)));
        }
        else
        {
            //story:未知胜负时，随意选取一个球方向
            RectTransform trans;
            // Shows the arrow on at least one random ball, then moves on to another with a
            // one-in-three chance; the last ball chosen is the one shot.
            do
            {
                trans = m_BusyBalls[Random.Range(0, m_BusyBalls.Count)].m_Trans;
                transX = trans;
                // Each callback needs its own copy of the ball so the arrow jumps to that pass's
                // ball; capturing trans would make every callback use the last pick.
                var shownTrans = trans;
                seq.AppendCallback(() =>
                {
                    m_ArrowTrans.anchoredPosition = shownTrans.anchoredPosition;
                    m_ArrowTrans.rotation = Quaternion.identity;
                });
                while (Random.Range(0, 3) == 0)
                {
                    seq.AppendCallback(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_change);
                    }).Append(m_ArrowTrans.DORotate(new Vector3(0, 0, Random.Range(0, 360)), Random.Range(0.25f, 0.5f))).AppendInterval(Random.Range(0, 0.5f));
                }
            } while (Random.Range(0, 3) == 0);
            // Random.Range with ints gives a whole number of degrees from 0 to 359, turned into
            // radians for Cos and Sin.
            float angle = Random.Range(0, 360) * Mathf.PI / 180;
            direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)).normalized;
            seq.AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_change);
            }).Append(m_ArrowTrans.DORotate(new Vector3(0, 0, angle * 180 / Mathf.PI), Random.Range(0.25f, 0.5f)));
        }
        // The shot runs only at the end of the sequence, after the arrow animation has played.
        seq.AppendInterval(Random.Range(0, 0.25f)).AppendCallback(() =>
        {
            // A zero size hides the arrow without deactivating it.
            m_ArrowTrans.sizeDelta = Vector3.zero;
            var ball = transX.GetComponent<BallMatchMode>();
            // Tags the ball with the shooter and the shot time before force is applied, so later
            // contact handling can credit the right player.
            ball.m_PlayerIndex = m_NowPlayers[m_PlayTurnIndex].m_PlayerIndex;
            ball.m_Time = Time.time;
            ball.RefreshFace(m_NowPlayers[m_PlayTurnIndex].m_PlayerFaceIndex);
            ball.m_RigiBody.AddForce(direction * 100, ForceMode2D.Force);
            // Moves to the next seat and wraps around: with four players, index 3 becomes 4 % 4 =
            // 0.
            m_PlayTurnIndex = ++m_PlayTurnIndex % m_NowPlayers.Length;
            // Update resumes and waits at least half a second, and until the balls settle, before
            // the next turn.
            m_WaitTime = 0.5f;
            m_GameFinish = false;
            SoundManager.Instance.PlayEffect(SoundName.effect_click);
        });
    }

    /// <summary>
    /// Searches ball types from 9 down to 0 for a same-type pair whose ray is not crowded. It
    /// returns the first match, with the shooter in transX, the target in transY and find set to
    /// true; with no match it returns the last direction tried, or zero if none was tried.
    /// </summary>
    public Vector2 GetDirection(out RectTransform transX, out RectTransform transY, out bool find)
    {
        find = false;
        transX = transY = null;
        Vector2 dir = Vector2.zero;
        for (int i = 9; i >= 0; i--)
        {
            var balls = m_TypeBusyBalls[i];
            // Converts the type's balls to RectTransforms so their positions can be read below.
            RectTransform[] trans = new RectTransform[balls.Count];
            for (int k = 0; k < balls.Count; k++)
            {
                trans[k] = balls[k].GetComponent<RectTransform>();
            }
            // Only the first half of the list, plus one, is tried as shooter: with 4 balls a runs
            // 0 to 2, with 1 ball the only pair is a==b and is skipped, and with 0 balls nothing
            // is tried.
            for (int a = 0; a < trans.Length / 2 + 1; a++)
            {
                for (int b = 0; b < trans.Length; b++)
                {
                    if (a == b)
                    {
                        continue;
                    }
                    // The direction comes from anchored UI positions, while the ray starts at the
                    // ball's world position.
                    dir = trans[b].anchoredPosition - trans[a].anchoredPosition;
                    // RaycastAll with no distance reaches all the way, so every collider along the
                    // line, in that direction, counts.
                    var hits= Physics2D.RaycastAll(trans[a].position, dir.normalized);
                    // A pair whose ray crosses more than five colliders is skipped as too crowded.
                    if (hits.Length > 5)
                    {
                        continue;
                    }
                    transX = trans[a];
                    transY = trans[b];
                    find = true;
                    return dir.normalized;
                }
            }
        }
        return dir.normalized;
    }

    public BallMatchMode GetBall()
    {
        BallMatchMode bm = null;
        // Reuses a pooled ball when one is free; only new instances need Init with this window and
        // the ball parent.
        if (m_RestBalls.Count > 0)
        {
            bm = m_RestBalls.Pop();
        }
        else
        {
            bm = Instantiate(m_BallPrefab).GetComponent<BallMatchMode>();
            bm.Init(this, m_BallParent);
        }
        // Every ball handed out is tracked as busy, whether reused or new.
        m_BusyBalls.Add(bm);
        return bm;
    }

    public void RecycleBall(BallMatchMode ball)
    {
        // Stops the ball and takes it out of play before it goes back to the pool, so BallStop and
        // Update no longer see it.
        ball.m_RigiBody.velocity = Vector2.zero;
        ball.gameObject.SetActive(false);
        // The trail object is destroyed rather than kept with the pooled ball.
        Destroy(ball.m_Trail.gameObject);
        ball.m_Triggerable = false;
        m_BusyBalls.Remove(ball);
        m_RestBalls.Push(ball);
    }

    public void ClearAll()
    {
        for (int i = 0; i < m_Players.Length; i++)
        {
            m_Players[i].m_ScoreText.text = string.Empty;
        }
        // Always takes element 0, because RecycleBall removes the ball from m_BusyBalls, which
        // shrinks the list until it is empty.
        while (m_BusyBalls.Count > 0)
        {
            RecycleBall(m_BusyBalls[0]);
        }
    }

    public void ShowCollisionEffect(Vector2 pos)
    {
        FlowEffect f=null;
        // Takes a pooled effect if one is free; a new one gets its tween built once.
        if (m_CollisionEffectStacks.Count>0)
        {
            f = m_CollisionEffectStacks.Pop();          
        }
        else
        {
            f= Instantiate(m_CollisionPrefab).GetComponent<FlowEffect>();
            f.m_Trans.SetParent(m_CollisionParent, false);
            // Scales to one while fading out over 0.25 s; Insert at 0 runs both together. The end
            // callback puts the effect back in the pool, and auto-kill is off so Restart can
            // replay it.
            f.m_Tweener = DOTween.Sequence().Append(f.m_Trans.DOScale(Vector3.one, 0.25f)).Insert(0, f.m_Graphic.DOFade(0, 0.25f)).AppendCallback(() =>
             {
                 m_CollisionEffectStacks.Push(f);
             }).SetAutoKill(false).Pause();
        }
        f.m_Trans.anchoredPosition = pos;
        f.m_Tweener.Restart();
    }

    public void ShowTextEffect(Vector2 pos,int value,Color color)
    {
        FlowEffect f = null;
        if (m_TextEffectStacks.Count > 0)
        {
            f = m_TextEffectStacks.Pop();
        }
        else
        {
            f = Instantiate(m_ScorePreafab).GetComponent<FlowEffect>();
            f.m_Trans.SetParent(m_ScoreParent, false);
            // Pulses the score text to double size and back over 0.5 s in total; built once per
            // effect and replayed with Restart.
            f.m_Tweener = DOTween.Sequence().Append(f.m_Trans.DOScale(new Vector3(2, 2, 2), 0.25f).SetEase(Ease.Linear)).Append(f.m_Trans.DOScale(Vector3.one, 0.25f).SetEase(Ease.Linear)).SetAutoKill(false).Pause();
        }
        f.m_Graphic.color = color;
        (f.m_Graphic as Text).text = value.ToString();
        f.m_Trans.anchoredPosition = pos;
        // A fresh drift tween is made on every call, moving the text up to 200 units in a random
        // direction over 1.5 s. When done, the text is hidden at zero scale and the effect returns
        // to the pool.
        f.m_Trans.DOAnchorPos(pos + Random.insideUnitCircle * 200, 1.5f).OnComplete(() =>
        {
            f.m_Trans.localScale = Vector3.zero;
            m_TextEffectStacks.Push(f);
        });
        f.m_Tweener.Restart();
    }

    public void Btn_Shot()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // The click sound always plays, but the shot only fires on the local player's turn and
        // once a ball has been selected.
        if (m_PlayTurnIndex!=0)
        {
            return;
        }
        if (m_PlayerSelectBall == null)
        {
            UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtSelectBall));
            return;
        }
        m_ShotTweener.PlayBackwards();
        // The aim comes from the arrow's current z rotation in degrees, turned into a unit
        // direction.
        float angle = m_ArrowTrans.rotation.eulerAngles.z;
        angle = angle * Mathf.PI / 180;
        Vector2 direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)).normalized;
        m_ArrowTrans.sizeDelta = Vector2.zero;
        m_PlayerSelectBall.m_PlayerIndex = 0;
        m_PlayerSelectBall.m_Time = Time.time;
        // m_Players[0] is the same object as m_NowPlayers[0] in every seat layout, so this is the
        // local player's face.
        m_PlayerSelectBall.RefreshFace(m_Players[0].m_PlayerFaceIndex);
        m_PlayerSelectBall.m_RigiBody.AddForce(direction * 100, ForceMode2D.Force);
        m_PlayTurnIndex = ++m_PlayTurnIndex % m_NowPlayers.Length;
        // Clearing the selection makes the next local turn require a new pick.
        m_PlayerSelectBall = null;
        m_WaitTime = 0.5f;
        m_GameFinish = false;
    }

    public void Btn_EyeClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // Flips the number text on busy balls, pooled balls and the prefab, so all current and
        // future balls match. The choice is saved as a string that Init reads on the next load.
        if (m_Invisible)
        {
            m_Invisible = false;
            for (int i = 0; i < m_BusyBalls.Count; i++)
            {
                m_BusyBalls[i].m_Text.enabled = true;
            }
            foreach (var ball in m_RestBalls)
            {
                ball.m_Text.enabled = true;
            }
            m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = true;
            m_EyeCloseImage.color = Color.clear;
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyMatchTextVisible, true.ToString());
        }
        else
        {
            m_Invisible = true;
            for (int i = 0; i < m_BusyBalls.Count; i++)
            {
                m_BusyBalls[i].m_Text.enabled = false;
            }
            foreach (var ball in m_RestBalls)
            {
                ball.m_Text.enabled = false;
            }
            m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = false;
            m_EyeCloseImage.color = Color.white;
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyMatchTextVisible, false.ToString());
        }
    }
}
