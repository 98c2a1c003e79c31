using ObvoVan.Gem;

/// <summary>
/// A state of the FSM, registered by name. Gem's services are at hand as members.
/// </summary>
public class State
{
	public State(string name)
	{
		Name = name;
	}

	public string Name { get; private set; }

	protected static FSMService FSM
	{
		get { return Gem.FSM; }
	}

	protected static SoundService SoundManager
	{
		get { return Gem.SoundManager; }
	}

	protected static LocaliseService Localise
	{
		get { return Gem.Localise; }
	}

	protected static CatapultClient Catapult
	{
		get { return Gem.Catapult; }
	}

	protected static bool HasInstance
	{
		get { return Gem.HasInstance; }
	}

	protected static Gem instance
	{
		get { return Gem.instance; }
	}

	public virtual void Begin(object arg)
	{
	}

	public virtual void End()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Destroy()
	{
	}

	/// <summary>Readies what the state stands on (its scene) before the FSM begins it.</summary>
	public virtual void Prepare()
	{
	}
}
