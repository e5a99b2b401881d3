/*
 * Runs one timed round of a ball-shooting game for up to eight seats: it picks the active seats,
 * counts down the clock, has computer seats fire on random cooldowns, and opens the result window
 * when time runs out. Balls, collision flashes and floating score numbers are each kept in their
 * own pool. Objects are taken from a stack or instantiated, and are pushed back when recycled or
 * when their tween finishes. Init must run before InitGame, because InitGame uses the pools and
 * start positions that Init builds. A saved setting decides whether ball labels are shown, and the
 * eye button toggles it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// 欢乐模式主界面
/// </summary>
public class Window_HappyMode : WindowBase {

	public List<BallHappyMode> m_BusyBalls { get; private set; }
	public Stack<BallHappyMode> m_RestBalls { get; private set; }
	public Stack<FlowEffect> m_CollisionEffectStacks { get; private set; }
	public Stack<FlowEffect> m_TextEffectStacks { get; private set; }


	public PlayerHappyMode[] m_NowPlayers { get; private set; }
	/// <summary>
	/// Indexed by seat index in m_Players, not by position in m_NowPlayers.
	/// </summary>
	public Vector2[] m_ShotStartPos { get; private set; }

	public bool m_GameFinish { get; private set; }
	public float m_RemainTime { get; private set; }
	public float m_GameStartTime { get; private set; }


	public Image m_EyeCloseImage;
	public Text m_RemainTimeText;
	public PlayerHappyMode[] m_Players;

	public GameObject m_BallPrefab;
	public GameObject m_CollisionPrefab;
	public GameObject m_ScorePreafab;

	public RectTransform m_BallParent;
	public RectTransform m_CollisionParent;
	public RectTransform m_ScoreParent;

	private bool m_Invisible;



	/// <summary>
	/// Builds the pools and shot origins, then applies the saved label visibility.
	/// </summary>
	public override void Init(WindowName windowName) {
		base.Init(windowName);
		m_BusyBalls = new List<BallHappyMode>();
		m_RestBalls = new Stack<BallHappyMode>();
		m_CollisionEffectStacks = new Stack<FlowEffect>();
		m_TextEffectStacks = new Stack<FlowEffect>();

		m_ShotStartPos = new Vector2[m_Players.Length];
		// This loop and the next skip seats 0 and 4, which are assigned just below. Seat 0 fires
		// from a fixed point instead of its own panel position.
		for (int i = 1; i < 4; i++) m_ShotStartPos[i] = m_Players[i].GetComponent<RectTransform>().anchoredPosition;
		for (int i = 5; i < m_Players.Length; i++) m_ShotStartPos[i] = m_Players[i].GetComponent<RectTransform>().anchoredPosition;
		m_ShotStartPos[0] = new Vector2(0f, -490f);
		m_ShotStartPos[4] = m_Players[4].GetComponent<RectTransform>().anchoredPosition;

		bool textVisible = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyHappyTextVisible, true.ToString()).ToBool();
		if (textVisible) {
			m_Invisible = false;
			m_EyeCloseImage.color = Color.clear;
			// Setting the flag on the prefab makes balls instantiated later start with the same
			// visibility.
			m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = true;
		} else {
			m_Invisible = true;
			m_EyeCloseImage.color = Color.white;
			m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = false;
		}
	}

	/// <summary>
	/// Maps the player count onto seats: 1 uses seat 0; 2 uses 0 and 4; 4 uses 0, 2, 4 and 6; any
	/// other count uses 0, 1, 3, 4, 5 and 7. Slot 0 is always the local player.
	/// </summary>
	public void InitGame(int playerCount, string[] playerNames, Color[] playerColors, Color unusedColor) {
		m_NowPlayers = new PlayerHappyMode[playerCount];

		for (int i = 0; i < m_Players.Length; i++)
			m_Players[i].gameObject.SetActive(true);

		if (playerCount == 1) {
			m_NowPlayers[0] = m_Players[0];
			for (int j = 1; j < m_Players.Length; j++) m_Players[j].gameObject.SetActive(false);
		} else if (playerCount == 2) {
			m_NowPlayers[0] = m_Players[0];
			m_NowPlayers[1] = m_Players[4];
			for (int i = 1; i < 4; i++) m_Players[i].gameObject.SetActive(false);
			for (int i = 5; i < m_Players.Length; i++) m_Players[i].gameObject.SetActive(false);
		} else if (playerCount == 4) {
			m_NowPlayers[0] = m_Players[0];
			m_NowPlayers[1] = m_Players[2];
			m_NowPlayers[2] = m_Players[4];
			m_NowPlayers[3] = m_Players[6];
			m_Players[1].gameObject.SetActive(false);
			m_Players[3].gameObject.SetActive(false);
			m_Players[5].gameObject.SetActive(false);
			m_Players[7].gameObject.SetActive(false);
		} else {
			m_NowPlayers[0] = m_Players[0];
			m_NowPlayers[1] = m_Players[1];
			m_NowPlayers[2] = m_Players[3];
			m_NowPlayers[3] = m_Players[4];
			m_NowPlayers[4] = m_Players[5];
			m_NowPlayers[5] = m_Players[7];
			m_Players[2].gameObject.SetActive(false);
			m_Players[6].gameObject.SetActive(false);
		}

		for (int i = 0; i < m_NowPlayers.Length; i++) {
			m_NowPlayers[i].Init(playerNames[i], playerColors[i], 0, UnityEngine.Random.Range(0, AppConst.FaceCount), this);
		}
		// The local player can fire at once, and the cast below requires seat 0 to be a
		// PlayerMainHappyMode.
		m_NowPlayers[0].m_ShotCD = 0f;
		m_NowPlayers[0].m_PlayerFaceIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerFaceIndex, string.Empty).ToInt();
		((PlayerMainHappyMode)m_NowPlayers[0]).m_ShotCount = 0;

		// Three starting balls use ball numbers 7, 8 and 9 and the unowned colour.
		GetBall().InitBall(7, unusedColor);
		GetBall().InitBall(8, unusedColor);
		GetBall().InitBall(9, unusedColor);

		// The round length is read from AppConst.HappyModeTime, indexed by the saved time setting.
		m_RemainTime = AppConst.HappyModeTime[GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyHappyTimeIndex, string.Empty).ToInt()];
		m_GameFinish = false;
	}



	/// <summary>
	/// Runs each frame: ticks the clock, fires computer seats, and lets the local player fire.
	/// </summary>
	private void Update() {
		if (m_GameFinish) return;
		m_RemainTime -= Time.deltaTime;
		// Rounding up means 2.3 seconds left shows as 3.
		m_RemainTimeText.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtTimeRemain).Replace("[num]", Mathf.CeilToInt(m_RemainTime).ToString());
		if (m_RemainTime <= 0) {
			m_GameFinish = true;
			for (int i = 0; i < m_NowPlayers.Length; i++)
				m_NowPlayers[i].m_ShotCD = float.MaxValue;
			SoundManager.Instance.PlayEffect(SoundName.effect_whistle, 1);
			// The result window opens three seconds after time runs out.
			CoroutineManager.Instance.DelayTime(3, () => {
				WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result);
			}, null);
			return;
		}

		var main = m_NowPlayers[0] as PlayerMainHappyMode;
		for (int i = 1; i < m_NowPlayers.Length; i++) {
			m_NowPlayers[i].m_ShotCD -= Time.deltaTime;
			if (m_NowPlayers[i].m_ShotCD > 0) continue;
			// The origin is looked up by the player's seat index. For example, with two players
			// slot 1 uses seat 4's start position.
			GetBall().Shot(m_NowPlayers[i].m_PlayerIndex, m_NowPlayers[i].m_PlayerColor, m_ShotStartPos[m_NowPlayers[i].m_PlayerIndex], m_NowPlayers[i].GetShotDirection(), 0);
			m_NowPlayers[i].m_ShotCD = UnityEngine.Random.Range(AppConst.ShotCDMin, AppConst.ShotCDMax);
		}

		main.m_ShotCD -= Time.deltaTime;
		// Unlike the computer seats, this block does not reset the local player's cooldown.
		if (main.m_Shotable && main.m_ShotCD <= 0) {
			GetBall().Shot(0, main.m_PlayerColor, m_ShotStartPos[0], main.GetShotDirection(), 0);
		}
	}

	/// <summary>
	/// Returns a pooled or newly created ball and marks it busy. The caller must still init or
	/// shoot it.
	/// </summary>
	public BallHappyMode GetBall() {
		BallHappyMode resultBall = null;
		if (m_RestBalls.Count > 0) {
			resultBall = m_RestBalls.Pop();
		} else {
			resultBall = Instantiate(m_BallPrefab).GetComponent<BallHappyMode>();
			resultBall.Init(this, m_BallParent);
		}
		m_BusyBalls.Add(resultBall);
		return resultBall;
	}

	/// <summary>
	/// Stops the ball, hides it, destroys its trail object and moves it from the busy list to the
	/// rest stack.
	/// </summary>
	public void RecycleBall(BallHappyMode ball) {
		ball.m_RigiBody.velocity = Vector2.zero;
		ball.gameObject.SetActive(false);
		Destroy(ball.m_Trail.gameObject);
		ball.m_Triggerable = false;
		m_BusyBalls.Remove(ball);
		m_RestBalls.Push(ball);
	}

	/// <summary>
	/// Gives every ball in play to the given seat, recolours it with that seat's colour and
	/// restarts its timer.
	/// </summary>
	public void Explosion(int playerIndex) {
		for (int i = 0; i < m_BusyBalls.Count; i++) {
			m_BusyBalls[i].m_PlayerIndex = playerIndex;
			m_BusyBalls[i].m_Time = Time.time;
			m_BusyBalls[i].RefreshColor(m_Players[playerIndex].m_PlayerColor);
			m_BusyBalls[i].Explosion();
		}
		SoundManager.Instance.PlayEffect(SoundName.effect_explosion, 1);
	}

	public void ClearAll() {
		m_RemainTimeText.text = string.Empty;
		for (int i = 0; i < m_Players.Length; i++) {
			m_Players[i].m_ScoreText.text = string.Empty;
		}
		// RecycleBall removes the ball from m_BusyBalls, so taking index 0 each pass empties the
		// list.
		while (m_BusyBalls.Count > 0) {
			RecycleBall(m_BusyBalls[0]);
		}
	}

	/// <summary>
	/// Each effect gets one reusable sequence. Auto-kill is off, so Restart replays it, and the end
	/// callback returns the effect to its pool.
	/// </summary>
	public void ShowCollisionEffect(Vector2 pos) {
		FlowEffect effect = null;
		if (m_CollisionEffectStacks.Count > 0) {
			effect = m_CollisionEffectStacks.Pop();
		} else {
			effect = Instantiate(m_CollisionPrefab).GetComponent<FlowEffect>();
			effect.m_Trans.SetParent(m_CollisionParent, false);
			effect.m_Tweener = DOTween.Sequence().Append(effect.m_Trans.DOScale(Vector3.one, 0.25f))
							.Insert(0, effect.m_Graphic.DOFade(0, 0.25f))
							.AppendCallback(() => m_CollisionEffectStacks.Push(effect)).SetAutoKill(false).Pause();
		}
		effect.m_Trans.anchoredPosition = pos;
		effect.m_Tweener.Restart();
	}

	/// <summary>
	/// Shows a floating score number: a pulse up to double size and back over 0.5 seconds, plus a
	/// drift.
	/// </summary>
	public void ShowTextEffect(Vector2 pos, int value, Color color) {
		FlowEffect effect = null;
		if (m_TextEffectStacks.Count > 0) {
			effect = m_TextEffectStacks.Pop();
		} else {
			effect = Instantiate(m_ScorePreafab).GetComponent<FlowEffect>();
			effect.m_Trans.SetParent(m_ScoreParent, false);
			effect.m_Tweener = DOTween.Sequence().Append(effect.m_Trans.DOScale(new Vector3(2, 2, 2), 0.25f).SetEase(Ease.Linear))
							.Append(effect.m_Trans.DOScale(Vector3.one, 0.25f).SetEase(Ease.Linear))
							.SetAutoKill(false).Pause();
		}
		effect.m_Graphic.color = color;
		(effect.m_Graphic as Text).text = value.ToString();
		effect.m_Trans.anchoredPosition = pos;
		// The drift is a fresh 1.5-second move to a random point within 200 units. When it ends,
		// the number is hidden by zero scale and pooled.
		effect.m_Trans.DOAnchorPos(pos + UnityEngine.Random.insideUnitCircle * 200, 1.5f).OnComplete(() => {
			effect.m_Trans.localScale = Vector3.zero;
			m_TextEffectStacks.Push(effect);
		});
		effect.m_Tweener.Restart();
	}

	/// <summary>
	/// Flips label visibility on busy balls, pooled balls and the prefab, then saves the choice so
	/// Init restores it.
	/// </summary>
	public void Btn_EyeClick() {
		SoundManager.Instance.PlayEffect(SoundName.effect_click, 1);
		if (m_Invisible) {
			m_Invisible = false;
			for (int i = 0; i < m_BusyBalls.Count; i++) m_BusyBalls[i].m_Text.enabled = true;
			foreach (var item in m_RestBalls) {
				item.m_Text.enabled = true;
			}
			m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = true;
			m_EyeCloseImage.color = Color.clear;
			GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyHappyTextVisible, true.ToString());
		} else {
			m_Invisible = true;
			for (int i = 0; i < m_BusyBalls.Count; i++) m_BusyBalls[i].m_Text.enabled = false;
			foreach (var item in m_RestBalls) {
				item.m_Text.enabled = false;
			}
			m_BallPrefab.GetComponent<BallBase>().m_Text.enabled = false;
			m_EyeCloseImage.color = Color.white;
			GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyHappyTextVisible, false.ToString());
		}
	}

}
