using UnityEngine;

/// <summary>
/// Each concrete table gets exactly one instance, built and initialised by the static constructor
/// on first access to DbSingleton&lt;T&gt;.
/// </summary>
public abstract class DbSingleton<T> where T : DbSingleton<T>, new()
{
	public static T Instance {  get; private set; }
	public DbId _dbId {  get; protected set; }
	protected abstract void SetDbId();

	static DbSingleton()
	{
		if (Instance == null){
			Instance = new T();
			T instance = Instance;
			instance.Init(); // 초기화 시키는 이유는 만약 각 Data 클래스에서 초기화를 할 경우 무한 루프에 빠 질 수 있지 않기 위해.
		}
	}
	
	/// <summary>
	/// Overrides must call base.Init first, because SetDbId sets _dbId, which the loaders use to
	/// build their path.
	/// </summary>
	public virtual void Init()
	{
		SetDbId();
	}
}
