/*
 * Holds one caption id with its Korean, Japanese, English and traditional Chinese texts, each
 * starting as an empty string.
 */
using UnityEngine;

public class CapDataDb
{
	public string id;
	public string Kor = string.Empty;
	public string Jpn = string.Empty;
	public string Eng = string.Empty;
	public string Tai = string.Empty;

	/// <summary>
	/// Only the first non-empty field of addData is copied, checked in the order Kor, Jpn, Eng,
	/// Tai; an empty field never overwrites.
	/// </summary>
	public void Update(CapDataDb addData)
	{
		if (!string.IsNullOrEmpty(addData.Kor)){
			Kor = addData.Kor;
		}
		else if(!string.IsNullOrEmpty(addData.Jpn)){
			Jpn = addData.Jpn;
		}
		else if(!string.IsNullOrEmpty(addData.Eng)){
			Eng = addData.Eng;
		}
		else if(!string.IsNullOrEmpty(addData.Tai)){
			Tai = addData.Tai;
		}
	}
}
