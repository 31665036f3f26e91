/*
 * Drives one countdown badge for an active tool. StartCountDown resets the badge's children and
 * starts parallel linear HOTween tweens: they fade the mask, slide the line and the time label,
 * and count propTimeValue down to zero. Meanwhile Update counts the same duration in player time
 * and shows a warning frame and particle near the end. When the mask fade completes,
 * PostChangePositionNotif broadcasts the badge's id, parsed from its GameObject name, and hides
 * the badge; ToolCountdownOver then moves badges with higher ids up. Pause and play act on all
 * five tweens together and do nothing before the first countdown.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class ToolTimerSelfControl : MonoBehaviour
{
	private const float spaceY = 116f;
	private Tweener toolTimerTweener;
	private Tweener toolTimerLine;
	private Tweener toolTimervalueTweener;
	private Tweener toolTimerValue;
	private Sequence propLineTweenerSeq;
	private IconCutOffBlendModifier mask;
	private GameObject line;
	private UILabel shieldTimeValueLabel;
	/// <summary>
	/// Local Y of the line sprite at the start and end of a countdown; it moves linearly from 47.5
	/// down to -47.5 over the time given to StartCountDown.
	/// </summary>
	private float lineStart = 47.5f;
	private float lineEnd = -47.5f;
	/// <summary>
	/// Local Y of the time label at the start and end, moved linearly from 43 down to -32 alongside
	/// the line.
	/// </summary>
	private float TimeValuePostionStart=43;
	private float TimeValuePostionEnd=-32;
	private GameObject test;
	private bool isPlayer = false;
	/// <summary>
	/// Seconds left as counted by Update; while it is zero Update does no counting, and
	/// StartCountDown sets it to the new duration.
	/// </summary>
	private float totalTime=0f;
	private float _propTimeValue;
	public float propTimeValue 
	{ 
		get 
		{
			return _propTimeValue;
		} 
		set
		{
			_propTimeValue=value;
			// The property tween started in StartCountDown goes through this setter every frame,
			// which is what makes the label tick; with one decimal, e.g. 2.96 shows as "3.0 s".
			this.transform.GetChild(4).GetComponent<UILabel>().text = value.ToString("f1")+" s";
		}
	}
	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_TOOL_COUNTDOWN_OVER);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_TOOL_TIMER_DELETE);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_TOOL_TIMER_KILL);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_TOOL_TIMER_PAUSE);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_TOOL_TIMER_PLAY);
		isPlayer = false;
	}

	void Update ()
	{
		// Counts in player time and stops while the player is paused, separately from the tweens,
		// which are paused by notification.
		if(totalTime != 0 &&Player.sharedPlayer().isPause==false ){
			totalTime=totalTime- Player.dt;
			// isPlayer makes the warning fire once per countdown; e.g. with a time of 10 it fires
			// when totalTime drops below 2.6, about 7.4 s in.
			if(totalTime <2.6f && isPlayer == false){
				CreateToolOverParicle();
				isPlayer=true;
			}
		}		
	}
	
	public void ToolTimerPause(){
		// All five tweens are created together in StartCountDown, so a null first tween means none
		// exist yet.
		if(toolTimerTweener== null){
			return;
		}
		toolTimerTweener.Pause();
		toolTimerLine.Pause();
		toolTimervalueTweener.Pause();
		toolTimerValue.Pause();
		propLineTweenerSeq.Pause();
	}

	public void ToolTimerPlay(){
		if(toolTimerTweener== null){
			return;
		}
		toolTimerTweener.Play();
		toolTimerLine.Play();
		toolTimervalueTweener.Play();
		toolTimerValue.Play();
		propLineTweenerSeq.Play();
	}

	public void StartCountDown(float time)
	{
		// Killing the previous tweens first keeps a restarted badge from having two sets of tweens
		// driving the same mask, line and label.
		if(toolTimerTweener != null)
		{
			toolTimerTweener.Kill();
			toolTimerLine.Kill();
			toolTimervalueTweener.Kill();
			toolTimerValue.Kill();
			propLineTweenerSeq.Kill();
		}
		totalTime=time;
		isPlayer = false;
		mask=this.transform.GetChild(1).GetComponent<IconCutOffBlendModifier>();
		mask.alpha = 1f;
		line=this.transform.GetChild(2).gameObject;
		test = line;
		line.transform.localPosition=new Vector3(1,lineStart,0);
		shieldTimeValueLabel = this.transform.GetChild(4).GetComponent<UILabel>();
		shieldTimeValueLabel.transform.localPosition = new Vector3(0,TimeValuePostionStart,0);
		shieldTimeValueLabel.text = time + ""; 
		// The text is set now, but the label stays hidden until ShowTimeValue enables it 1.5 s
		// later.
		shieldTimeValueLabel.gameObject.SetActive(false);

		propLineTweenerSeq = new Sequence();
		// Only the mask fade has a completion callback, so its end alone triggers the id broadcast
		// and hiding.
		toolTimerTweener = HOTween.To(mask, time, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).OnComplete(PostChangePositionNotif));
		toolTimerLine = HOTween.To(line.transform,time,new TweenParms().Prop("localPosition", new Vector3(1, lineEnd, 0)).Ease(EaseType.Linear));
		toolTimervalueTweener = HOTween.To(shieldTimeValueLabel.transform,time,new TweenParms().Prop("localPosition",new Vector3(0, TimeValuePostionEnd, 0)).Ease(EaseType.Linear));
		// Set before the tween so the count starts from the full time and the label shows it at
		// once.
		propTimeValue =time;
		toolTimerValue = HOTween.To(this,time,new TweenParms().Prop("propTimeValue",0).Ease(EaseType.Linear));
		StartCoroutine(ShowTimeValue());
		// Three width phases sum to the whole time (0.11 + 0.78 + 0.11 = 1): toward 98, hold at
		// 98, then toward 80; for 10 s that is 1.1 s, 7.8 s and 1.1 s.
		propLineTweenerSeq.Append(HOTween.To(line.GetComponent<UISprite>(), 0.11f * time, new TweenParms().Prop("width" , 98).Ease(EaseType.Linear)));
		propLineTweenerSeq.Append(HOTween.To(line.GetComponent<UISprite>(), 0.78f * time, new TweenParms().Prop("width" , 98).Ease(EaseType.Linear)));
		propLineTweenerSeq.Append(HOTween.To(line.GetComponent<UISprite>(), 0.11f * time, new TweenParms().Prop("width" , 80).Ease(EaseType.Linear)));
		propLineTweenerSeq.Play();
	}


	
	public void PostChangePositionNotif()
	{
		Hashtable data = new Hashtable ();
		// The GameObject name must parse as an integer or int.Parse throws; that number is the id
		// the other badges compare against.
		int id = int.Parse (this.name);
		data.Add ("id", id);
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_TOOL_COUNTDOWN_OVER, data);
		this.transform.gameObject.SetActive(false);
		// Also hides the warning frame that CreateToolOverParicle turned on.
		this.transform.GetChild(3).gameObject.SetActive(false);
	}
	
	public void ToolCountdownOver(Notification notif)
	{
		int tempId = int.Parse(notif.data["id"].ToString());
		// Badges with a higher id than the one that finished move up by spaceY (116) to close the
		// gap.
		if(int.Parse(this.name) >tempId){
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + spaceY, this.transform.localPosition.z);
		}
	}

	public void ToolTimerKill(){
		if(this.transform.childCount > 2 && toolTimerTweener != null)
		{
			// Complete moves each tween straight to its end state.
			toolTimerTweener.Complete();
			toolTimerTweener.Complete();
			toolTimerLine.Complete();
			toolTimervalueTweener.Complete();
			toolTimerValue.Complete();
			propLineTweenerSeq.Complete();
		}
	}

	IEnumerator ShowTimeValue(){
		yield return new WaitForSeconds(1.5f);
		shieldTimeValueLabel.gameObject.SetActive(true);
	}

	private void CreateToolOverParicle(){
		Debug.Log("RUN RED Frame");
		// Shows the warning frame at child 3 and places a pooled particle at the badge centre; the
		// particle goes back to the pool after 4 seconds.
		this.transform.GetChild(3).gameObject.SetActive(true);
		GameObject temp1 = ObjectPool.DefaultObjectPool.GetObjectFromPool ("particles/daojuanniuxiaoshi", null);
		temp1.transform.parent = this.transform;
		temp1.transform.localScale = Vector3.one;
		temp1.transform.localPosition = Vector3.zero;
		temp1.transform.localRotation = Quaternion.identity;
		ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay (temp1,4);
	}
}
