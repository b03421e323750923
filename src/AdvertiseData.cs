/// <summary>
/// Advertising state kept by the Controller across scenes.
/// </summary>
public class AdvertiseData
{
	public TapjoyAdvertiseData Tapjoy { get; private set; }

	public AdvertiseData()
	{
		Tapjoy = new TapjoyAdvertiseData();
	}
}

/// <summary>
/// Which screens the player came through since the last Tapjoy placement, which decides the
/// placement the main screen shows.
/// </summary>
public class TapjoyAdvertiseData
{
	/// <summary>The player came to the main screen from the title.</summary>
	public bool isViaTitleScene { get; set; }
	/// <summary>The player came to the main screen from a run's result.</summary>
	public bool isViaResultScene { get; set; }

	/// <summary>
	/// Clears the flags once a placement has been shown.
	/// </summary>
	public void DisableAllViaFlags()
	{
		isViaTitleScene = false;
		isViaResultScene = false;
	}
}
