using System.Collections.Generic;
using UnityEngine;

//*****************
//* 보유중인 캐릭터정보.
//*****************
public class CharStatus
{
	//****************************
	//* Variables
	//****************************
	public List<Character> _charList = new List<Character>();
}
