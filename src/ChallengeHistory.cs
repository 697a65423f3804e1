/*
 * Holds records of completed challenge runs; each item stores a timestamp, a title text and a
 * total point value, and ChallengeHistory keeps them in a list.
 */
using System;
using System.Collections.Generic;

//***************
//* 진행완료 목록에서 필요한 History Item."
//***************
public class ChallengeHistoryItem
{
	//***************
	//* Variables
	//***************
	public DateTime _dateTime;
	public string _titleDesc;
	public int _totalPoint;
}

//***************
//* 진행완료 기록.
//***************
public class ChallengeHistory
{
	//***************
	//* Variables
	//***************
	public List<ChallengeHistoryItem> _list = new List<ChallengeHistoryItem>();
	
}
