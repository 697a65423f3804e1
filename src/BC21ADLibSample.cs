/*
 * Sample scene behaviour that starts the ad library in portrait at 720x1280 in Korean, then starts
 * the ad plugin and the in-app purchase manager. While enabled it listens for the ad plugin's init
 * result and for purchase success. A successful init immediately requests the front and icon ads.
 * The public methods request each ad type or switch the library's orientation and canvas reference
 * resolution.
 */
using UnityEngine;

/// 
/// 사용예시 in scene code
/// 
public class BC21ADLibSample : MonoBehaviour
{
	void Start()
	{
		BC21ADLib.Init(BC21ADLib.Orientation.portrait,
		               new Vector2(720, 1280),
		               SystemLanguage.Korean);

        Singleton<BecomeAdPlugin>.Instance.initAd(SystemLanguage.Korean);
        SA.Common.Pattern.Singleton<BecomeInappManager>.Instance.Init();
	}
	
	void Update()
	{
		// Escape is also the Android back key, so pressing it requests the end ad.
		if(Input.GetKeyDown(KeyCode.Escape))
			BC21ADLib.ReqADEnd();
	}

	void OnEnable()
	{
		// OnEnable runs before Start, so this handler is attached before Start calls initAd and
		// cannot miss its completion.
		BecomeAdPlugin.InitAdComplete += initAdComplete;
        BecomeInappManager.PurchaseSucceedEvent += OnPurchaseSucceed;
    }
	
	void OnDisable()
	{
		// Removing the handlers keeps these static events from calling into a disabled or
		// destroyed object.
		BecomeAdPlugin.InitAdComplete -= initAdComplete;
        BecomeInappManager.PurchaseSucceedEvent -= OnPurchaseSucceed;
    }
	
	private void initAdComplete(bool success)
	{
		if(success)
		{
			BC21ADLib.ReqADFront(true, null);
			BC21ADLib.ReqADIcon(true);
		}
	}

	private void OnPurchaseSucceed(BecomeInappManager.Product product)
	{
	}
	
	public void InitDomain(int domain)
	{
		// The int is cast to the enum without a range check, so any value is accepted.
		BC21ADLib.domain = (BC21ADLib.Domain) domain;
	}
	
	public void InitOri(int ori)
	{
		BC21ADLib.orientation = (BC21ADLib.Orientation) ori;

		// Portrait gets 720x1280; any other value is treated as landscape and gets 1280x720.
		if(ori == (int)BC21ADLib.Orientation.portrait)
			BC21ADLib.Cs.referenceResolution = new Vector2(720f, 1280f);
		else
			BC21ADLib.Cs.referenceResolution = new Vector2(1280f, 720f);
	}
	
	public void Front()
	{
		BC21ADLib.ReqADFront(true, null);
	}
	
	public void Mid()
	{
		BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
	}
	
	/// <summary>
	/// position 으로 애니메이션
	/// 고정 광고를 쓸 수 없는 상황에서 optional
	/// </summary>
	public void Mid4AniPos()
	{
		BC21ADLib.ReqADMid(BC21ADLib.AniType.position);
	}
	
	/// <summary>
	/// scale 로 애니메이션
	/// 고정 광고를 쓸 수 없는 상황에서 optional
	/// </summary>
	public void Mid4AniScale()
	{
		BC21ADLib.ReqADMid(BC21ADLib.AniType.scale);
	}

	public void Icon()
	{
		BC21ADLib.ReqADIcon(true);
	}

	public void IconInGame()
	{
		BC21ADLib.ReqADIngameIcon(new Vector2(-280f, 560f));
	}

	public void EndPort()
	{
		// Uses the same portrait settings as InitOri before requesting the end ad.
		BC21ADLib.orientation = BC21ADLib.Orientation.portrait;
		BC21ADLib.Cs.referenceResolution = new Vector2(720f, 1280f);
		
		BC21ADLib.ReqADEnd();
	}
	
	public void EndLand()
	{
		BC21ADLib.orientation = BC21ADLib.Orientation.landscape;
		BC21ADLib.Cs.referenceResolution = new Vector2(1280f, 720f);
		
		BC21ADLib.ReqADEnd();
	}
	
	public void HideAD()
	{
		BC21ADLib.HideADIcon();
	}
}
