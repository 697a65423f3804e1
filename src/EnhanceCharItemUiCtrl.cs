/*
 * Shows one enhancement option for a character and performs it. Activate fills the title,
 * description, next-level increase and cost from the character's levels, using the cash button for
 * AutoSpeed and the coin button for every other type. UpdateWidgetUi enables the visible button
 * when ViewFunc reports the enhancement as possible, and coin or cash change events re-run that
 * check. A click plays a pooled button effect and, if the enhancement is still possible, enhances
 * the character and refreshes both the labels and the button.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EnhanceCharItemUiCtrl : UiCtrl
{
	public UIDragScrollView _scrollView;
	public GameObject _effectRoot;
	public EnhanceCharItemUiBtn _coinBtn;
	public EnhanceCharItemUiBtn _cashBtn;
	
	EnhanceCharItemUiData _uiData;
	
	/// <summary>
	/// Last enable state sent to the button widget, so Change runs only when it flips.
	/// </summary>
	bool _isEnhancePossible;
	/// <summary>
	/// Cost of the next level for the current type, shown on whichever button is visible.
	/// </summary>
	int _costCoin;
	
	/// <summary>
	/// Pool of button effects, reused once they finish playing.
	/// </summary>
	List<FrameAnim> _effectList = new List<FrameAnim>();
	
	public override void Activate( IUiData uiData=null )
	{
		_uiData = uiData as EnhanceCharItemUiData;
		// Drag events on this item are forwarded to the scroll view that holds the list.
		_scrollView.scrollView = _uiData._scrollView;
		UpdateUi();
		// Forced because _isEnhancePossible may still hold the state of a previously shown
		// character.
		UpdateWidgetUi( true );
		InitEventHandler();
	}
	
	/// <summary>
	/// Activate runs again for every character shown, so the handlers are taken off first and
	/// the single removal in OnDestroy leaves none behind.
	/// </summary>
	void InitEventHandler()
	{
		LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
		LvEventMgr.HandleCashChangeEvent -= HandleCashChangeEvent;
		LvEventMgr.HandleCoinChangeEvent += HandleCoinChangeEvent;
		LvEventMgr.HandleCashChangeEvent += HandleCashChangeEvent;
	}
	
	void OnDestroy()
	{
		// Removal on destroy keeps the static events from calling into a destroyed object.
		LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
		LvEventMgr.HandleCashChangeEvent -= HandleCashChangeEvent;
	}
	
	public void HandleCoinChangeEvent( EventArgs eventArgs )
	{
		UpdateWidgetUi();
	}
	
	public void HandleCashChangeEvent( EventArgs eventArgs )
	{
		UpdateWidgetUi();
	}
	
	void UpdateUi()
	{
		Character charData = ClCtrl.Instance.GetCharacter( _uiData._charId );
		CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData( _uiData._charId );
		string title = string.Empty;
		string desc = string.Empty;
		string value = string.Empty;
			
		// Only one branch applies; the AutoSpeed case below is a separate if, and no earlier type
		// matches it.
		if( _uiData._enhanceType == CharEnhanceType.Power )
		{
			// The title shows the level the enhancement reaches, which is the current level plus
			// one.
			title = CapDbMgr.GetCap( "enhance_item_title", CapDbMgr.GetCap( "enhance_name_power" ), charData.powerLv+1 );
			// Power is split into base and bonus; for example, 120 total with a 20 bonus shows 100
			// and 20.
			desc = CapDbMgr.GetCap( "enhance_desc_power", charData.GetStat(CharStat.Power)-charData.GetPowerPlusStat(), charData.GetPowerPlusStat() );

			value = CapDbMgr.GetCap( "value_name_plus", DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue( charDbData.powerLvId, charData.powerLv ) );
			// At max level the increase text is replaced by the max-level caption, while the cost
			// is still read.
			value = DbSingleton<LevelDbMgr>.Instance.IsMaxLv( charDbData.powerLvId, charData.powerLv) ? 
				CapDbMgr.GetCap( "enhance_max_level" ) : 
				value;
			_costCoin = DbSingleton<LevelDbMgr>.Instance.GetCost( charDbData.powerLvId, charData.powerLv );
		}
		else if( _uiData._enhanceType == CharEnhanceType.Hp )
		{
			title = CapDbMgr.GetCap( "enhance_item_title", CapDbMgr.GetCap( "enhance_name_hp" ), charData.hpLv+1 );
			desc = CapDbMgr.GetCap( "enhance_desc_hp", charData.GetStat(CharStat.Hp) );

			value = CapDbMgr.GetCap( "value_name_plus", DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue( charDbData.hpLvId, charData.hpLv ) );
			value = DbSingleton<LevelDbMgr>.Instance.IsMaxLv( charDbData.hpLvId, charData.hpLv) ? 
				CapDbMgr.GetCap( "enhance_max_level" ) : 
				value;
			_costCoin = DbSingleton<LevelDbMgr>.Instance.GetCost( charDbData.hpLvId, charData.hpLv );
		}
		else if( _uiData._enhanceType == CharEnhanceType.CriDmg )
		{
			title = CapDbMgr.GetCap( "enhance_item_title", CapDbMgr.GetCap( "enhance_name_cridmg" ), charData.criDmgLv+1 );
			desc = CapDbMgr.GetCap( "enhance_desc_cridmg", charData.GetStat(CharStat.CriDmg) );

			string dmgUnit = CapDbMgr.GetCap( "value_percent", DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue( charDbData.criDmgLvId, charData.criDmgLv ) );
			value = CapDbMgr.GetCap( "value_name_plus", dmgUnit );
			value = DbSingleton<LevelDbMgr>.Instance.IsMaxLv( charDbData.criDmgLvId, charData.criDmgLv) ? 
				CapDbMgr.GetCap( "enhance_max_level" ) : 
				value;
			_costCoin = DbSingleton<LevelDbMgr>.Instance.GetCost( charDbData.criDmgLvId, charData.criDmgLv );
		}
		else if( _uiData._enhanceType == CharEnhanceType.CriProb )
		{
			title = CapDbMgr.GetCap( "enhance_item_title", CapDbMgr.GetCap( "enhance_name_criprob" ), charData.criProbLv+1 );
			desc = CapDbMgr.GetCap( "enhance_desc_criprob", charData.GetStat(CharStat.CriProb) );

			string probUnit = CapDbMgr.GetCap( "value_percent", DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue( charDbData.criProbLvId, charData.criProbLv ) );
			value = CapDbMgr.GetCap( "value_name_plus", probUnit );
			value = DbSingleton<LevelDbMgr>.Instance.IsMaxLv( charDbData.criProbLvId, charData.criProbLv) ? 
				CapDbMgr.GetCap( "enhance_max_level" ) : 
				value;
			_costCoin = DbSingleton<LevelDbMgr>.Instance.GetCost( charDbData.criProbLvId, charData.criProbLv );
		}
		else if( _uiData._enhanceType == CharEnhanceType.ActSkill )
		{
			// Skill enhancements read the skill's own level table instead of the character's.
			ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData( charDbData.actSkillId );
			title = CapDbMgr.GetCap( "enhance_item_title", CapDbMgr.GetCap( actSkillDbData.nameCapId ), charData.actSkillLv+1 );
			_costCoin = DbSingleton<LevelDbMgr>.Instance.GetCost( actSkillDbData.lvId, charData.actSkillLv );
			if( actSkillDbData.SkillType == ActSkillType.FirePunch )
			{
				// FirePunch shows the level value plus the padding in tenths, so a padding of 15
				// shows 1.5.
				desc = CapDbMgr.GetCap( 
				                       "enhance_act_skill_desc_fire_punch", 
				                       DbSingleton<LevelDbMgr>.Instance.GetValue( actSkillDbData.lvId, charData.actSkillLv ),
				                       DbSingleton<LevelDbMgr>.Instance.GetPadding( actSkillDbData.lvId, charData.actSkillLv )/10f
				                       );
				string probUnit = CapDbMgr.GetCap( "value_percent", DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue( actSkillDbData.lvId, charData.actSkillLv ) );
				value = CapDbMgr.GetCap( "value_name_plus", probUnit );
				value = DbSingleton<LevelDbMgr>.Instance.IsMaxLv( actSkillDbData.lvId, charData.actSkillLv) ? 
					CapDbMgr.GetCap( "enhance_max_level" ) : 
						value;
			}
			else
			{
				// Other skills store time in tenths, so a value of 25 shows as 2.5 with the
				// seconds caption.
				desc = CapDbMgr.GetCap( 
				                       "enhance_act_skill_desc",  
				                       DbSingleton<LevelDbMgr>.Instance.GetValue( actSkillDbData.lvId, charData.actSkillLv )/10f
				                       );
				string secUnit = CapDbMgr.GetCap( "value_second", DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue( actSkillDbData.lvId, charData.actSkillLv )/10f );
				value = CapDbMgr.GetCap( "value_name_plus", secUnit );
				value = DbSingleton<LevelDbMgr>.Instance.IsMaxLv( actSkillDbData.lvId, charData.actSkillLv) ? 
					CapDbMgr.GetCap( "enhance_max_level" ) : 
						value;
			}
		}

		if( _uiData._enhanceType == CharEnhanceType.AutoSpeed )
		{
			title = CapDbMgr.GetCap( "enhance_item_title", CapDbMgr.GetCap( "enhance_name_punchspeed" ), charData.autoSpeedLv+1 );
			// Speed is stored in tenths; the next-level increase is divided by -10 and shown under
			// the minus caption, so a stored -5 reads 0.5.
			desc = CapDbMgr.GetCap( "enhance_desc_punchspeed", charData.GetStat(CharStat.AutoSpeed)/10f );
		
			string secUnit = CapDbMgr.GetCap( "value_second", DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue( charDbData.autoSpeedLvId, charData.autoSpeedLv )/-10f );
			value = CapDbMgr.GetCap( "value_name_minus", secUnit );
			value = DbSingleton<LevelDbMgr>.Instance.IsMaxLv( charDbData.autoSpeedLvId, charData.autoSpeedLv) ? 
				CapDbMgr.GetCap( "enhance_max_level" ) : 
				value;
			_costCoin = DbSingleton<LevelDbMgr>.Instance.GetCost( charDbData.autoSpeedLvId, charData.autoSpeedLv );
			// AutoSpeed is bought with the cash button, and the coin button is hidden.
			_cashBtn._titleLb.text = title;
			_cashBtn._descLb.text = desc;
			_cashBtn._costLb.text = ( _costCoin > 0 ) ? string.Format( "{0:##,##0}", _costCoin ) : "0";
			_cashBtn._increaseStatLb.text = value;
			NGUITools.SetActive( _cashBtn._btnRoot, true );
			NGUITools.SetActive( _coinBtn._btnRoot, false );
		}
		else
		{
			_coinBtn._titleLb.text = title;
			_coinBtn._descLb.text = desc;
			// A non-positive cost shows as 0; other costs are grouped, so 12000 shows as 12,000.
			_coinBtn._costLb.text = ( _costCoin > 0 ) ? string.Format( "{0:##,##0}", _costCoin ) : "0";
			_coinBtn._increaseStatLb.text = value;
			NGUITools.SetActive( _cashBtn._btnRoot, false );
			NGUITools.SetActive( _coinBtn._btnRoot, true );
		}
	}
	
	void UpdateWidgetUi( bool isForce = false )
	{
		// Only an actual change, or a forced call, reaches the widget.
		bool isPossible = ViewFunc.IsPossibleEnhanceChar( _uiData._charId, _uiData._enhanceType );
		if( isPossible != _isEnhancePossible || isForce )
		{
			// The chosen widget matches the button UpdateUi made visible.
			WidgetSupport widget = ( _uiData._enhanceType != CharEnhanceType.AutoSpeed ) ? _coinBtn._widgetSupport : _cashBtn._widgetSupport;
			widget.Change( isPossible );
			_isEnhancePossible = isPossible;
		}
	}
	
	public void OnClickEnhance()
	{
		// The effect plays on every click, even when the enhancement is not possible.
		FrameAnim effectFrame = GetEffect();
		effectFrame.Init( Vector3.zero );
		if( ViewFunc.IsPossibleEnhanceChar( _uiData._charId, _uiData._enhanceType ) == true )
		{
			// After enhancing, labels and cost are reloaded for the new level before the widget
			// state is rechecked.
			ClCtrl.Instance.EnhanceChar( _uiData._charId, _uiData._enhanceType );
			UpdateUi();
			UpdateWidgetUi();
			PopUpMgr.Instance.SendToastMsg( CapDbMgr.GetCap( "enhance_char_msg" ), ToastStatus.Positive );
			SoundMgr.Instance.PlaySound( "Enhance" );
			LvEventMgr.SendMissionStatusChangeEvent();
		}
	}

	private FrameAnim GetEffect()
	{
		// An inactive effect is reused, and a new one is instantiated under _effectRoot only when
		// all are playing, so the pool grows to the most effects playing at once.
		for( int i=0; i<_effectList.Count; ++i )
		{
			if( _effectList[i].IsActive() == false )
			{
				return _effectList[i];
			}
		}
		
		GameObject effectGo = PrefabFunc.InstantiatePrefab( SfxId.BtnEffect, _effectRoot );
		FrameAnim effectFrame = effectGo.GetComponent<FrameAnim>();
		_effectList.Add( effectFrame );
		return effectFrame;
	}
}
