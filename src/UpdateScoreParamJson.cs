/*
 * Serializable score update: user, event, score, multiple and four member ids.
 */
using UnityEngine;

[System.Serializable]
public class UpdateScoreParamJson{

	public int userId;
	public int eventId;
	public int score;
	public int scoreMultiple;
	
	public int member1;
	public int member2;
	public int member3;
	public int member4;
}
