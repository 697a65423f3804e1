/*
 * Serves localized captions. A language's caption file is read on first request and merged into
 * one dictionary keyed by caption id. GetCaption then formats the field that matches
 * Application.systemLanguage with the caller's values. Init only sets the db id, so no caption
 * loads until one is asked for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CapDbMgr : DbSingleton<CapDbMgr>
{
	Dictionary<string, CapDataDb> _capDic = new Dictionary<string, CapDataDb>();
	/// <summary>
	/// Holds the languages whose file has already been merged; LoadData checks it to skip
	/// reloading.
	/// </summary>
	private HashSet<SystemLanguage> _loadedDbs = new HashSet<SystemLanguage>();

	override protected void SetDbId()
	{
		_dbId = DbId.CapDb;
	}

	public override void Init()
	{
		base.Init();
	}

	private void LoadData(SystemLanguage langType)
	{
		if (IsLoadedData(langType) == false)
			LoadDataInternal(langType);
	}

	private bool IsLoadedData(SystemLanguage langType)
	{
		if (_loadedDbs.Contains(langType) == false)
			return false;
		
		return true;
	}

	private void LoadDataInternal(SystemLanguage langType)
	{
		string path = ResourcesPath.GetDbPath(_dbId);
		string targetPath = path + ViewFunc.GetLangPrefix(langType);

		// The language is recorded before its file is read, so a load that throws is not retried
		// by LoadData.
		_loadedDbs.Add(langType);

		List<CapDataDb> capInfoList = new List<CapDataDb>();
		RbJsonLoader<CapDataDb>.Load(targetPath, capInfoList, false);
		for(int i = 0; i < capInfoList.Count; i++)
		{
			CapDataDb capInfo = capInfoList[i];

			if (_capDic.ContainsKey(capInfo.id) == false)
			{
				_capDic.Add(capInfo.id, capInfo);
			}
			else
			{
				CapDataDb originData = _capDic[capInfo.id];
				originData.Update(capInfo);
			}
		}
	}

	/// <summary>
	/// Reads and merges the language's file on every call, even if it is already loaded. It returns
	/// the shared dictionary itself, so a caller's edits also change what GetCaption sees.
	/// </summary>
	public Dictionary<string, CapDataDb> GetDbDataDic(SystemLanguage language)
	{
		string path = ResourcesPath.GetDbPath(_dbId);
		string targetPath = path + ViewFunc.GetLangPrefix(language);

		_loadedDbs.Add(language);
		
		List<CapDataDb> capInfoList = new List<CapDataDb>();
		RbJsonLoader<CapDataDb>.Load(targetPath, capInfoList, false);
		for(int i = 0; i < capInfoList.Count; i++)
		{
			CapDataDb capInfo = capInfoList[i];
			
			if (_capDic.ContainsKey(capInfo.id) == false)
			{
				_capDic.Add(capInfo.id, capInfo);
			}
			else
			{
				CapDataDb originData = _capDic[capInfo.id];
				originData.Update(capInfo);
			}
		}
		
		return _capDic;
	}

	public static string GetCap(string id, params System.Object[] values)
	{
		CapDbMgr instance = DbSingleton<CapDbMgr>.Instance;
		return instance.GetCaption(id, values);
	}
	
	public string GetCaption(string id, params System.Object[] values)
	{
		// Any language other than Korean, Japanese or ChineseTraditional falls back to the English
		// field.
		SystemLanguage systemLanguage = Application.systemLanguage; 
		LoadData(systemLanguage);
		string result = string.Empty;
		if(_capDic.ContainsKey(id))
		{
			try
			{	
				CapDataDb capkDataDb;
				_capDic.TryGetValue(id, out capkDataDb);
				string textValue = capkDataDb.Eng;
				if (systemLanguage == SystemLanguage.Korean){
					textValue = capkDataDb.Kor;
				}
				else if(systemLanguage == SystemLanguage.Japanese){
					textValue = capkDataDb.Jpn;
				}
				else if(systemLanguage == SystemLanguage.ChineseTraditional){
					textValue = capkDataDb.Tai;
				}
				else{
					textValue = capkDataDb.Eng;
				}

				// A malformed format string throws FormatException, which is logged and leaves the
				// result empty; an unknown id also yields an empty string.
				result = string.Format(textValue, values);
			}
			catch(FormatException e)
			{
				Debug.Log(e);
			}
		}

		return result;
	}
}
